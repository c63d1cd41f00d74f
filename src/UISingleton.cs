/*
 * Base for panel components: instance returns a T found in the scene or builds a new one. Each
 * enable covers the root canvas with a black full-screen mask that fades out over one second and
 * is then destroyed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UISingleton<T> : MonoBehaviour where T: MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance==null)
            {
                if (FindObjectOfType(typeof(T)))
                {
                    _instance = FindObjectOfType(typeof(T)) as T;
                }
                else
                {
                    GameObject go = new GameObject();
                    _instance = go.AddComponent<T>();
                }
            }

            return _instance;
        }
    }
    
    protected virtual void Awake()
    {
        // Takes the Canvas from the root of the hierarchy; UseMask parents the mask to it.
        canvas = transform.root.gameObject.GetComponent<Canvas>();
    }

    protected virtual void Start()
    {
        
    }

    protected virtual void OnEnable()
    {
        UseMask();
    }

    protected virtual void OnDisable()
    {
       
    }

    Canvas canvas;
    private void UseMask()
    {
        GameObject go = new GameObject("UIMask",typeof(Image));
        go.GetComponent<Image>().color = Color.black;

        go.transform.SetParent(canvas.transform);
        go.transform.SetAsLastSibling();
        go.transform.localPosition=Vector3.zero;
        // Twice the screen size on both axes, so the centred mask covers the whole screen.
        go.GetComponent<RectTransform>().sizeDelta=new Vector2(Screen.width,Screen.height)*2;
        go.GetComponent<Image>().DOColor(new Color(1,1,1,0),1).SetEase(Ease.InQuart).OnComplete(() =>
        {
            Destroy(go);
        })  ;
    }
}
