/*
 * Keeps game-wide state in a lazily created singleton. It persists current level, volume, unlock,
 * no-ad and rating flags in PlayerPrefs, while level type, times and counters live only in memory.
 * Its Update shows a play-time reminder through the Hint object once ten minutes pass since
 * StartTime. Hint.Close resets StartTime to begin the next ten minutes.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour {

    public const int MAX_LEVEL = 16;

    GameObject hint;
	private static GameManager _instance;
	public static GameManager instance
	{
		get {
			// When no instance exists, the getter creates a GameObject named GameManager and adds
			// this component to it.
			if(_instance == null)
			{
				var go = new GameObject();
				go.name = "GameManager";
				_instance = go.AddComponent<GameManager>();
				return _instance;
				
			} else
			{
				return _instance;
			}
		} 
	}

	private LevelType currentLevelType;

    private int gameTime;

    DateTime startTime;

    int hintTime;

    public bool isHintShowing;

    private bool hasRate;

    void Awake()
    {
        StartTime = DateTime.Now;
        // Hint is looked up by name once, so an object named Hint must exist when this component
        // awakes.
        hint = GameObject.Find("Hint");
    }

    public int CurrentLevel
	{
		get {
			// Defaults to 1 when nothing is stored.
			return PlayerPrefs.GetInt("CurrentLevel", 1);
        } set {
			PlayerPrefs.SetInt("CurrentLevel", value);
		}	
	}

	public LevelType CurrentLevelType {
		get {
			return currentLevelType;
		} set {
			currentLevelType = value;
		}
	}

	public float Volume {
		get {
			return PlayerPrefs.GetFloat("Volume", 1);
		} set {
			PlayerPrefs.SetFloat("Volume", value);
		}
	}

	public int GameTime {
		get {
			return gameTime;
		} set {
			gameTime = value;
		}
	}

    public DateTime StartTime {
        get {
            return startTime;
        }
        set {
            startTime = value;
        }
    }

    public bool UnlockLevel
    {
        get
        {
            // Stored as the string True or False and read back with bool.Parse, defaulting to
            // false. A stored value that is not a boolean string would make bool.Parse throw.
            return bool.Parse(PlayerPrefs.GetString("UnlockLevel", false.ToString()));
        }
        set
        {
            PlayerPrefs.SetString("UnlockLevel", value.ToString());
        }
    }

    public bool NoAD
    {
        get
        {
            return bool.Parse(PlayerPrefs.GetString("NoAD", false.ToString()));
        }
        set
        {
            PlayerPrefs.SetString("NoAD", value.ToString());
        }
    }
    public int HintTime {
        get {
            return hintTime;
        }
        set {
            hintTime = value;
        }
    }
   
    private void Update()
    {
        // isHintShowing blocks repeats until Hint.Close clears it. HintTime counts reminders so
        // the text can read 10, 20, 30 minutes.
        if((DateTime.Now - StartTime).TotalMinutes >= 10 && !isHintShowing)
        {
            isHintShowing = true;
            HintTime++;
            hint.GetComponent<Hint>().ShowHint();
        }
    }

    public bool HasRate {
        get {

            if(bool.Parse(PlayerPrefs.GetString("HasRate", false.ToString())))
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        set {
            PlayerPrefs.SetString("HasRate",value.ToString());
        }
    }

    /// <summary>
    /// Not persisted, so it starts at 0 on each launch.
    /// </summary>
    private int gameTimes;

    public int GameTimes {
        get {
            return gameTimes;
        }
        set {
            gameTimes = value;
        }
    }
}
