using UnityEngine;

/// <summary>
/// The win panel that Game opens: it marks the level passed and opens the next one.
/// </summary>
public class Finish : UISingleton<Finish>
{
    public RateManager rate;

    protected override void OnEnable()
    {
        base.OnEnable();
        string type = GameManager.instance.CurrentLevelType.ToString();
        int level = GameManager.instance.CurrentLevel;
        PlayerPrefs.SetInt(type + "_" + level, 1);
        if (PlayerPrefs.GetInt(type + "_HighLevel", 1) <= level)
        {
            PlayerPrefs.SetInt(type + "_HighLevel", level + 1);
        }
        GameManager.instance.GameTimes++;
        rate.ShowRate();
    }

    /// <summary>
    /// After the last level, or where the next one needs the unlock purchase (as in
    /// LevelItem.OpenLevel), Next shows the Level list instead.
    /// </summary>
    public void Next()
    {
        int next = GameManager.instance.CurrentLevel + 1;
        if (next > GameManager.MAX_LEVEL || (!GameManager.instance.UnlockLevel && next > 3))
        {
            Back();
            return;
        }
        GameManager.instance.CurrentLevel = next;
        UIManager.instance.Open<Game>();
        UIManager.instance.Close<Finish>();
    }

    public void Back()
    {
        UIManager.instance.Open<Level>();
        UIManager.instance.Close<Finish>();
    }
}
