/*
 * One level entry as read from the JSON, with every field kept as a string for Game.SetItem to
 * read.
 */
using System;

[Serializable]
public class LevelInfo
{
    public string type;
    public string shape;
    public string shapeColor;
    public string size;
    public string dir;
    public string pos;
    public string showTime;
}
