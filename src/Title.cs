/*
 * Drives the title screen: it shows the sound toggle state, a banner ad, an unlock button and
 * three level buttons that open the Level panel. While the screen is enabled, Ani runs every 5
 * seconds and pulses the three buttons one after another. The first pulse sequence ever completed
 * shows a pointer hint once, remembered through a PlayerPrefs key. OnDisable stops the repeat and
 * hides the hint.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Title : UISingleton<Title>
{
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject levelButton_1;
    public GameObject levelButton_2;
    public GameObject levelButton_3;
    public GameObject point;
    public GameObject payBtn;
    public GameObject pay;
    protected override void OnEnable()
    {
        base.OnEnable();
        CheckVolume();
        TJAds.ShowBanner(
            new TJAds.Param(){place = TJAds.Place.lobby}
        );
        // The unlock button is shown only when TJCfg.adOpen is set and levels are not yet
        // unlocked.
        if (TJCfg.adOpen)
        {
            payBtn.SetActive(!GameManager.instance.UnlockLevel);
        }
        else
        {
            payBtn.SetActive(false);
        }

        InvokeRepeating("Ani", 0, 5f);
    }

    public void CheckVolume()
    {
        if (GameManager.instance.Volume == 0)
        {
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }
        else
        {
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }
    }

    public void Level_1()
    {
        // The level type is stored on GameManager before the Level panel is activated; the three
        // level methods differ only in this value.
        GameManager.instance.CurrentLevelType = LevelType.Level_1;
        UIManager.instance.Open<Level>();
        UIManager.instance.Close<Title>();
    }

    public void Level_2()
    {
        GameManager.instance.CurrentLevelType = LevelType.Level_2;
        UIManager.instance.Open<Level>();
        UIManager.instance.Close<Title>();
    }

    public void Level_3()
    {
        GameManager.instance.CurrentLevelType = LevelType.Level_3;
        UIManager.instance.Open<Level>();
        UIManager.instance.Close<Title>();
    }

    public void Sound()
    {
        // Volume 0 means muted. The switch goes through SoundManager so the background source
        // changes too, and then the icons are refreshed.
        if (GameManager.instance.Volume == 0)
        {
            SoundManager.instance.CancelMute();
        }
        else
        {
            SoundManager.instance.Mute();
        }

        CheckVolume();
    }

    public void Pay()
    {
        // The callback re-checks UnlockLevel, so the button hides once the pay flow calls back
        // with levels unlocked.
        pay.GetComponent<Pay>().ShowPay(() => { payBtn.SetActive(!GameManager.instance.UnlockLevel); });
    }

    public void Ani()
    {
        // Kills leftover tweens so a new pulse cannot overlap the previous one. Each button scales
        // to 1.3 and back in 0.2 s steps; the chain starts after 0.5 s and takes 1.7 s in all,
        // well under the 5 s repeat.
        levelButton_1.transform.DOKill();
        levelButton_2.transform.DOKill();
        levelButton_3.transform.DOKill();
        levelButton_1.transform.DOScale(Vector3.one * 1.3f, 0.2f).SetDelay(0.5f).OnComplete(() =>
        {
            levelButton_1.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
            {
                levelButton_2.transform.DOScale(Vector3.one * 1.3f, 0.2f).OnComplete(() =>
                {
                    levelButton_2.transform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                    {
                        levelButton_3.transform.DOScale(Vector3.one * 1.3f, 0.2f).OnComplete(() =>
                        {
                            levelButton_3.transform.DOScale(Vector3.one, 0.2f);
                            // The hint shows only while the FirstTitle key is absent, so only
                            // after the first completed pulse sequence across all runs.
                            if (!PlayerPrefs.HasKey("FirstTitle"))
                            {
                                point.SetActive(true);
                                point.GetComponent<Point>().ShowAni();
                                PlayerPrefs.SetInt("FirstTitle", 1);
                            }
                        });
                    });
                });
            });
        });
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Stops the repeat started in OnEnable, so re-enabling starts a single fresh one.
        CancelInvoke("Ani");
        point.SetActive(false);
    }
}
