/*
 * Xunit checks on the title and level-select screens, driven through the inherited Play helpers:
 * Do sends waits, clicks and keys, Get and Active look up objects by path, Restart reloads, and
 * output holds the logged text.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void TitleOpensWithMaskMusicBannerPulseAndThePointerOnce()
    {
        Assert.True(Active("Title") && Active("UIMask"));
        Assert.Contains("banner shown at lobby", output.ToString());
        AudioSource bg = SoundManager.instance.bgAudio;
        Assert.True(bg.isPlaying && bg.loop && bg.clip.name == "BG" && bg.volume == 1);
        Do("wait 0.6");
        // Scale above 1 after 0.6 seconds shows the banner pulse has started; the check at 5.6
        // seconds shows it is still running.
        Assert.True(Get("Title/Level_1").transform.localScale.x > 1);
        Do("wait 1.5");
        // A null lookup means the mask object was removed within 2.1 seconds.
        Assert.Null(Get("UIMask"));
        Assert.True(Active("Title/Point"));
        Do("wait 3.5");
        Assert.True(Get("Title/Level_1").transform.localScale.x > 1);
        // After a restart the pointer stays hidden, so it appears only on the first opening.
        Restart();
        Do("wait 2");
        Assert.False(Active("Title/Point"));
    }

    [Fact]
    public void SoundButtonMutesAcrossARestartAndUnmutes()
    {
        Do("click Title/Sound");
        Assert.True(Active("Title/Sound/soundOff") && !Active("Title/Sound/soundOn"));
        // Volume 0 after the reload shows the mute outlives a restart.
        Restart();
        Assert.Equal(0, SoundManager.instance.bgAudio.volume);
        Assert.True(Active("Title/Sound/soundOff"));
        Do("click Title/Sound");
        Assert.True(Active("Title/Sound/soundOn"));
        Assert.Equal(1, SoundManager.instance.bgAudio.volume);
    }

    [Fact]
    public void EachLevelTypeListsSixteenWithOnlyTheFirstOpen()
    {
        foreach (LevelType type in new[] { LevelType.Level_1, LevelType.Level_2, LevelType.Level_3 })
        {
            Do("click Title/" + type);
            Assert.Equal(type, GameManager.instance.CurrentLevelType);
            Assert.Equal(16, Get("Level/levelRoot").transform.childCount);
            // Level #0 is always unlocked, but its pointer shows only under Level_1.
            Assert.True(!Active("Level/levelRoot/#0/locking") && Active("Level/levelRoot/#0/point") == (type == LevelType.Level_1));
            for (int i = 1; i < 16; i++)
                Assert.True(Active("Level/levelRoot/#" + i + "/locking") && !Get("Level/levelRoot/#" + i).GetComponent<Button>().enabled);
            // Clicking the locked level #1 must leave the Level screen open and not start a game.
            Do("click Level/levelRoot/#1");
            Assert.True(Active("Level") && !Active("Game"));
            Do("click Level/Back");
            Assert.True(Active("Title") && !Active("Level"));
        }
    }

    [Fact]
    public void EscapeQuits()
    {
        Do("key Escape");
        Assert.True(Engine.quit);
    }
}
