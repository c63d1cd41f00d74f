/*
 * Level-select panel. On enable it removes the banner, builds MAX_LEVEL buttons from the prefab
 * and shows the pay button only when TJCfg.adOpen is set and levels are still locked; on disable
 * it destroys them. Pay opens the Pay panel with a callback that refreshes the button and each
 * item after a purchase.
 */
using UnityEngine;
using DG.Tweening;

public class Level : UISingleton<Level> {


	public GameObject levelPrefab;
	public GameObject levelRoot;

    public GameObject payBtn;
    public GameObject pay;
    
    protected override void OnEnable()
    {
        base.OnEnable();
        TJAds.RemoveBanner(new TJAds.Param());
        InitLevel();
        if (TJCfg.adOpen)
        {
            payBtn.SetActive(!GameManager.instance.UnlockLevel);
        }
        else
        {
            payBtn.SetActive(false);
        }

    }

	void InitLevel()
	{
		for (int i = 0; i < GameManager.MAX_LEVEL; i++)
		{
			GameObject item = Instantiate(levelPrefab,levelRoot.transform);
			item.SetActive(true);
			// Names 1 to 16 become the level numbers that LevelItem.OpenLevel reads.
			item.name = (i + 1).ToString();
		}
	}

	void ClearLevels()
	{
		for (int i = 0; i < GameManager.MAX_LEVEL; i++)
		{
			// Destroys exactly MAX_LEVEL children, matching InitLevel.
			Destroy(levelRoot.GetChild(i));
		}
    }


	public void Back()
	{
		UIManager.instance.Open<Title>();
		UIManager.instance.Close<Level>();
    }

    public void Pay()
    {
        pay.GetComponent<Pay>().ShowPay(() =>
        {
            payBtn.SetActive(!GameManager.instance.UnlockLevel);
            for (int i = 0; i < levelRoot.transform.childCount; i++)
            {
                levelRoot.GetChild(i).GetComponent<LevelItem>().Check();
            }
        });
    }

	protected override void OnDisable()
	{
		base.OnDisable();
		ClearLevels();
	}
}
