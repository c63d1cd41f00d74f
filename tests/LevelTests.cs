/*
 * Plays the level screens through Play's command lines, from a fresh game on fresh prefs each
 * time. The tests check the first wave's layout and looping guide, that a shape only fits its
 * matching hole, and that a win is saved and survives a Restart. They also check the idle pause
 * above level one, and that every level of every type lays out its first wave.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// Read on every access rather than cached, so it never holds a Game panel from before a
    /// Restart.
    /// </summary>
    Game game { get { return UISingleton<Game>.instance; } }

    string Sprite(string path)
    {
        return Get(path).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void LevelOneShowsItsFirstWaveAndTheGuideLoops()
    {
        Do("click Title/Level_1", "click Level/levelRoot/#0");
        Assert.True(Active("Game") && !Active("Level"));
        Assert.Equal(2, game.shapeRoot.transform.childCount);
        Assert.Equal("ovals_3", Sprite("Game/shapeRoot/#0"));
        Assert.Equal("squaresHole_4", Sprite("Game/holeRoot/#1"));
        Assert.Equal(-500, Get("Game/shapeRoot/#0").transform.localPosition.x);
        Assert.True(game.isMovePausing);
        GameObject first = game.guide;
        // After 2 seconds the first guide has slid right of its start at -500. After 3 more it is
        // gone and a fresh one runs, so the guide repeats while play stays paused.
        Do("wait 2");
        Assert.True(first && first.transform.localPosition.x > -500);
        Do("wait 3");
        Assert.True(!first && game.guide && game.isMovePausing);
    }

    [Fact]
    public void AShapeGoesOnlyIntoItsOwnHoleAndTheWavesEndInTheWin()
    {
        Do("click Title/Level_1", "click Level/levelRoot/#0");
        // A drop on the wrong hole removes nothing, and the shape goes back to x = -500.
        Do("drag Game/shapeRoot/#0 Game/holeRoot/#1");
        Assert.Equal(2, game.holeRoot.transform.childCount);
        Assert.Equal(-500, Get("Game/shapeRoot/#0").transform.localPosition.x);
        Do("drag Game/shapeRoot/#0 Game/holeRoot/#0");
        Assert.Equal(1, game.holeRoot.transform.childCount);
        Assert.Equal("Right", SoundManager.instance.shortAudio.clip.name);
        // This second correct drop empties the first wave of two, so the next wave is laid out. A
        // single drop of its first shape then ends the level.
        Do("drag Game/shapeRoot/#0 Game/holeRoot/#0");
        Assert.Equal(1, game.ShowTime);
        Assert.Equal("ovals_4", Sprite("Game/shapeRoot/#0"));
        Do("drag Game/shapeRoot/#0 Game/holeRoot/#0");
        Assert.True(Active("Finish") && !Active("Game"));
    }

    [Fact]
    public void AWinPassesTheLevelOpensTheNextAndIsKept()
    {
        Do("click Title/Level_2", "click Level/levelRoot/#0");
        Win();
        Do("click Finish/Back");
        // Restart rebuilds every object on the same prefs file, so the pass marks checked below
        // can only come from what was saved.
        Restart();
        Do("click Title/Level_2");
        Assert.True(Active("Level/levelRoot/#0/pass") && !Active("Level/levelRoot/#1/locking"));
        Assert.True(Get("Level/levelRoot/#1").GetComponent<Button>().enabled && Active("Level/levelRoot/#2/locking"));
        Do("click Level/levelRoot/#0");
        Win();
        Do("click Finish/Next");
        Assert.True(Active("Game") && !Active("Finish"));
        Assert.Equal(2, GameManager.instance.CurrentLevel);
    }

    [Fact]
    public void AboveLevelOneIdlePlayStopsForTheGuideUntilADrag()
    {
        // A high level of 2 opens the second button, levelRoot/#1, without winning level one
        // first.
        PlayerPrefs.SetInt("Level_1_HighLevel", 2);
        Do("click Title/Level_1", "click Level/levelRoot/#1");
        Transform shape = Get("Game/shapeRoot/#0").transform;
        // The checks bracket the idle limit: at 14 s shapes still fall with no guide. By 16.1 s
        // play has paused with a guide, and y stayed put over that last second. A drag, even onto
        // a non-hole, resumes the fall and drops the guide.
        Do("wait 14");
        Assert.True(!game.isMovePausing && !game.guide && shape.localPosition.y < 0);
        Do("wait 1.1");
        float y = shape.localPosition.y;
        Do("wait 1");
        Assert.True(game.isMovePausing && game.guide && shape.localPosition.y == y);
        Do("drag Game/shapeRoot/#0 Game/Pause");
        Assert.True(!game.isMovePausing && !game.guide && shape.localPosition.y < y);
    }

    [Fact]
    public void EveryLevelFileShowsItsFirstWave()
    {
        foreach (LevelType type in new[] { LevelType.Level_1, LevelType.Level_2, LevelType.Level_3 })
        {
            for (int level = 1; level <= GameManager.MAX_LEVEL; level++)
            {
                GameManager.instance.CurrentLevelType = type;
                GameManager.instance.CurrentLevel = level;
                UIManager.instance.Open<Game>();
                Assert.True(game.shapeRoot.transform.childCount > 0, type + " " + level);
                Assert.Equal(game.shapeRoot.transform.childCount, game.holeRoot.transform.childCount);
                UIManager.instance.Close<Game>();
                // Ending a frame removes whatever was queued by Destroy, so the next Open's child
                // counts are of one level only.
                Engine.Frame(0);
            }
        }
    }
}
