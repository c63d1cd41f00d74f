/// <summary>
/// The three level types; the name forms the resource folder and the PlayerPrefs keys.
/// </summary>
public enum LevelType
{
    Level_1,
    Level_2,
    Level_3
}
