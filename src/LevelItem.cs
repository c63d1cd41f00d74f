/*
 * A level-select button that takes its number from its sibling index and sets a passed, open or
 * locked state from per-type PlayerPrefs keys. Clicking opens that level in Game, unless levels
 * are not unlocked and it is past the third, in which case the unlock prompt opens.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Add this script to levelItem
/// </summary>
public class LevelItem : MonoBehaviour {

     public GameObject locking;
     public GameObject pass;
     public Text levelNum;
    public GameObject point;
	private void OnEnable()
	{
        levelNum.text = (transform.GetSiblingIndex() + 1).ToString();
        GetComponent<Button>().onClick.AddListener(OpenLevel);
        Check();

    }

    public void Check()
    {
        ///思路： 使用playerprefs保存玩过的关卡 与当前关卡比较来判断锁定还是解锁
        if (PlayerPrefs.HasKey(GameManager.instance.CurrentLevelType + "_"+(transform.GetSiblingIndex() + 1).ToString()))
        {
            pass.SetActive(true);
            locking.SetActive(false);
        }
        else if (transform.GetSiblingIndex() == PlayerPrefs.GetInt(GameManager.instance.CurrentLevelType + "_HighLevel",1) - 1)
        {
            pass.SetActive(false);
            locking.SetActive(false);
        }
        else
        {
            // Levels below the high level that have no pass key match no branch and keep their
            // current state.
            if (transform.GetSiblingIndex() > PlayerPrefs.GetInt(GameManager.instance.CurrentLevelType + "_HighLevel",1) - 1)
            {
                locking.SetActive(true);
                pass.SetActive(false);
                // Disabling the Button stops clicks, so OpenLevel cannot run for a locked level.
                GetComponent<Button>().enabled = false;
            }
        }

        // The FirstLevel key makes the pointing animation play on the first level only the first
        // time ever.
        if (transform.GetSiblingIndex() == 0 && !PlayerPrefs.HasKey("FirstLevel"))
        {
            point.SetActive(true);
            point.GetComponent<Point>().ShowAni();
            PlayerPrefs.SetInt("FirstLevel", 1);
        }
    }

	public void OpenLevel()
    {
        // Without the unlock, sibling indices above 2 (levels 4 and up) open the pay prompt
        // instead.
        if(!GameManager.instance.UnlockLevel && transform.GetSiblingIndex() > 2)
        {
            UISingleton<Level>.instance.Pay();
            return;
        }
        ///打开相应级别
		GameManager.instance.CurrentLevel = gameObject.name.ToInt();
		// Game.OnEnable loads the level from CurrentLevel, so that value is set before Game opens.
		UIManager.instance.Open<Game>();
		UIManager.instance.Close<Level>();
	}
}
