/// <summary>
/// A level file: every entry of every wave.
/// </summary>
public class LevelRoot
{
    public LevelInfo[] ShapeList;
}
