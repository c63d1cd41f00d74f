/*
 * Maps panel types to panel objects and shows or hides them. On Awake it registers the panels,
 * opens the title, starts background music and runs the SDK setup; Escape quits the app.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public List<GameObject> panels;
    public Dictionary<Type, GameObject> dic = new Dictionary<Type, GameObject>();

    private void Awake()
    {
        RegisterPanels();
        instance = this;
        Open<Title>();
        Input.multiTouchEnabled = false;
        SoundManager.instance.PlaySoundBG();
        TJSDKBase.Instance.Setup();
        Debug.Log(TJ.DevKit.TJDK.GO);
    }

    public void UnlockAll()
    {
        GameManager.instance.UnlockLevel = true;
    }

    public void RegisterPanels()
    {
        for (int i = 0; i < panels.Count; i++)
        {
            // Each panel object's name must match a type name that Type.GetType resolves; a
            // duplicate or unresolved name makes Dictionary.Add throw.
            dic.Add(Type.GetType(panels[i].name), panels[i]);
        }
    }

    public void Open<T>() where T : UISingleton<T>
    {
        dic[typeof(T)].SetActive(true);
    }

    public void Close<T>() where T : UISingleton<T>
    {
        dic[typeof(T)].SetActive(false);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TJApp.Quit();
        }
    }
}
