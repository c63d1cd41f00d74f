/*
 * Asset type that holds level entries as one LevelShapes per level, creatable from the editor's
 * Create menu.
 */
using UnityEngine;

[CreateAssetMenu]
public class Levels : ScriptableObject {

    public LevelShapes[] levels;
    
}
[System.Serializable]
public class LevelShapes
{
    public LevelInfo[] shapes;
}
