/*
 * Pause menu for Game that also lets the player browse level numbers. Last and Next change
 * CurrentLevel in PlayerPrefs at once, while currentLevel records the level that was playing when
 * the menu opened. Continue rebuilds Game only when the browsed level differs, Restart always
 * rebuilds it, and Close puts the recorded level back. Stars show when the displayed level has a
 * pass key.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class PausePanel : MonoBehaviour
{
    public Text levelNum;

    /// <summary>
    /// The level that was playing when ShowPause ran. Continue compares against it and Close
    /// restores it.
    /// </summary>
    public int currentLevel;
    public GameObject starRoot;
    public GameObject star_1;
    public GameObject star_2;
    public GameObject star_3;

    public void ShowPause()
    {
        gameObject.transform.SetAsLastSibling();
        gameObject.SetActive(true);
        gameObject.GetComponent<CanvasGroup>().DOFade(1, 0.5f);

        currentLevel = GameManager.instance.CurrentLevel;
        levelNum.text = "第" + GameManager.instance.CurrentLevel + "关";
        InitStar();


    }

    public void Continue()
    {
        if (currentLevel != GameManager.instance.CurrentLevel)
        {
            UIManager.instance.Close<Game>();
            // Closing and then reopening Game makes its OnDisable clear the board and its OnEnable
            // load the newly chosen level.
            UIManager.instance.Open<Game>();
        }
        ClosePause();
    }

    public void Restart()
    {
        UIManager.instance.Close<Game>();
        UIManager.instance.Open<Game>();
        ClosePause();
    }

    public void BackToMain()
    {
        UIManager.instance.Open<Title>();
        UIManager.instance.Close<Game>();
        ClosePause();
    }

    public void Last()
    {
        if (GameManager.instance.CurrentLevel == 1)
            return;
        // A stored level above MAX_LEVEL is clamped first, so 17 becomes 16 and then 15 after the
        // decrement.
        if (GameManager.instance.CurrentLevel > GameManager.MAX_LEVEL)
            GameManager.instance.CurrentLevel = GameManager.MAX_LEVEL;
        GameManager.instance.CurrentLevel--;
        InitStar();
        levelNum.text = "第" + GameManager.instance.CurrentLevel + "关";
    }

    public void Next()
    {
        if (GameManager.instance.CurrentLevel >= GameManager.MAX_LEVEL)
            return;
        // Browsing forward stops at the highest reached level for this type: with HighLevel 5,
        // Next does nothing on level 5.
        if (GameManager.instance.CurrentLevel >= PlayerPrefs.GetInt(GameManager.instance.CurrentLevelType +"_HighLevel",1))
            return;
        GameManager.instance.CurrentLevel++;
        InitStar();
        levelNum.text = "第" + GameManager.instance.CurrentLevel + "关";
    }

    public void InitStar()
    {
        for (int i = 0; i < 3; i++)
        {
            // Only the first three children of starRoot are touched. All three light up together
            // when the displayed level has been passed.
            starRoot.GetChild(i).SetActive(false);
        }
        if(PlayerPrefs.HasKey(GameManager.instance.CurrentLevelType + "_" + GameManager.instance.CurrentLevel))
        {
            for (int i = 0; i < 3; i++)
            {
                starRoot.GetChild(i).SetActive(true);
            }
            StarAni();
        }
    }

    public void ClosePause()
    {
        gameObject.SetActive(false);
        gameObject.GetComponent<CanvasGroup>().alpha = 0;
    }

    public void Close()
    {
        GameManager.instance.CurrentLevel = currentLevel;
        gameObject.SetActive(false);
        gameObject.GetComponent<CanvasGroup>().alpha = 0;
    }

    public void StarAni()
    {
        // Killing running tweens first lets a quick Last or Next restart the pop-in from zero.
        star_1.transform.DOKill();
        star_2.transform.DOKill();
        star_3.transform.DOKill();

        star_1.transform.localScale = Vector3.zero;
        star_2.transform.localScale = Vector3.zero;
        star_3.transform.localScale = Vector3.zero;

        // Stars pop in one after another at 0.3 seconds each, about 0.9 seconds in all.
        star_1.transform.DOScale(Vector3.one, 0.3f).SetDelay(0).OnComplete(() =>
        {
            star_2.transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
            {
                star_3.transform.DOScale(Vector3.one, 0.3f);
            });
        });
    }

}
