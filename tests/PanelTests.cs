/*
 * Drives the panels around play with the same commands. It covers browsing and acting from the
 * pause panel, and the multiplication gate before a purchase, whose result follows
 * TJIap.answerPaid. It also covers the purchase lock above level three, the rest reminder, the
 * rate prompt's timing, and daily sign-in with its coins. Prefs are set before clicks to put the
 * game in a given saved state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : Play
{
    string Text(string path)
    {
        return Get(path).GetComponent<Text>().text;
    }

    [Fact]
    public void PauseMovesBetweenOpenLevelsAndContinuesRestartsOrLeaves()
    {
        PlayerPrefs.SetInt("Level_1_HighLevel", 3);
        PlayerPrefs.SetInt("Level_1_2", 1);
        Do("click Title/Level_1", "click Level/levelRoot/#1", "click Game/Pause");
        Assert.Equal("第2关", Text("PausePanel/levelNum"));
        Assert.True(Active("PausePanel/Stars/star_3"));
        // From level 2, two Last clicks end on level 1, so Last stops at the first level. Three
        // Next clicks from there end on 3, the highest open level.
        Do("click PausePanel/Last", "click PausePanel/Last");
        Assert.Equal("第1关", Text("PausePanel/levelNum"));
        Assert.False(Active("PausePanel/Stars/star_1"));
        Do("click PausePanel/Next", "click PausePanel/Next", "click PausePanel/Next");
        Assert.Equal("第3关", Text("PausePanel/levelNum"));
        Do("click PausePanel/Close");
        // Close leaves the level being played as it was; browsing in the panel did not change it.
        Assert.Equal(2, GameManager.instance.CurrentLevel);
        // Continue after browsing to level 3 starts that level rather than going back to level 2.
        Do("click Game/Pause", "click PausePanel/Next", "click PausePanel/Continue");
        Assert.True(Active("Game") && !Active("PausePanel"));
        Assert.Equal("pentagons_1", Get("Game/shapeRoot/#0").GetComponent<Image>().sprite.name);
        GameObject shape = Get("Game/shapeRoot/#0");
        Do("click Game/Pause", "click PausePanel/Restart");
        // Restart replaces the shapes: the old object is destroyed and a new first shape stands in
        // its place.
        Assert.True(!shape && Get("Game/shapeRoot/#0") && Active("Game"));
        Do("click Game/Pause", "click PausePanel/BackToMain");
        Assert.True(Active("Title") && !Active("Game") && !Active("PausePanel"));
    }

    void Answer(bool right)
    {
        // The question reads "a X b =", so a sits at [0] and b at [2]. The answer is typed as tens
        // then units. For example, 7 X 8 = 56 clicks Pay/5 then Pay/6. With factors 4 to 9,
        // products run 16 to 81, and 17 to 82 when off by one, so both always have two digits.
        string[] q = Text("Pay/question").Split(' ');
        int answer = int.Parse(q[0]) * int.Parse(q[2]) + (right ? 0 : 1);
        Do("click Pay/" + answer / 10, "click Pay/" + answer % 10);
    }

    [Fact]
    public void TheParentsGateAsksAndBillingUnlocksOnlyWhenPaid()
    {
        Do("click Title/Pay");
        Assert.Matches("^[4-9] X [4-9] =$", Text("Pay/question"));
        var pay = Get("Pay").GetComponent<Pay>();
        for (int wrong = 1; wrong <= 3; wrong++)
        {
            Answer(false);
            Assert.True(Get("Pay/answer").GetComponent<Text>().color.g < 1);
            Do("wait 1");
            Assert.Equal("", Text("Pay/answer"));
            // Wrong answers count 1, 2, then back to 0 on the third, as wrong % 3 expects. Each
            // wrong answer is tinted, then cleared after a second.
            Assert.Equal(wrong % 3, pay.failTimes);
        }
        Answer(true);
        Assert.False(Active("Pay"));
        // With answerPaid false the gate passes but billing fails, so nothing unlocks and the Pay
        // button stays.
        Assert.Contains("toast: 购买失败", output.ToString());
        Assert.False(GameManager.instance.UnlockLevel || GameManager.instance.NoAD);
        Assert.True(Active("Title/Pay"));

        TJIap.answerPaid = true;
        Do("click Title/Level_1", "click Level/Pay");
        Answer(true);
        Assert.Contains("toast: 购买成功", output.ToString());
        Assert.True(GameManager.instance.UnlockLevel && GameManager.instance.NoAD);
        Assert.False(Active("Level/Pay"));
    }

    [Fact]
    public void LevelsAboveThreeStayBehindThePurchase()
    {
        PlayerPrefs.SetInt("Level_1_HighLevel", 5);
        // The fourth button opens the gate instead of the game, although the high level allows 5.
        // Next after winning level 3 returns to the level list for the same reason.
        Do("click Title/Level_1", "click Level/levelRoot/#3");
        Assert.True(Active("Pay") && !Active("Game"));
        Do("click Pay/Close", "click Level/levelRoot/#2");
        Win();
        Do("click Finish/Next");
        Assert.True(Active("Level") && !Active("Game"));
        GameManager.instance.UnlockLevel = true;
        Do("click Level/levelRoot/#3");
        Assert.True(Active("Game"));
    }

    [Fact]
    public void TheRestReminderShowsAfterTenMinutesEvenPastAnHour()
    {
        // Set 65 minutes back, past the hour, the reminder still shows within a second with its
        // fixed ten-minute text.
        GameManager.instance.StartTime = DateTime.Now.AddMinutes(-65);
        Do("wait 1");
        Assert.Equal(1, Get("Hint").GetComponent<CanvasGroup>().alpha);
        Assert.Equal("已经游玩了10分钟了，\n要注意保护宝宝的眼睛哦！", Text("Hint/tip"));
        Do("click Hint/Close", "wait 1");
        Assert.Equal(0, Get("Hint").GetComponent<CanvasGroup>().alpha);
        Assert.False(GameManager.instance.isHintShowing);
    }

    void WinTwice()
    {
        Do("click Title/Level_1", "click Level/levelRoot/#0");
        Win();
        Assert.False(Active("Rate"));
        Do("click Finish/Next");
        Win();
    }

    [Fact]
    public void TheRatePromptFollowsTheSecondWinUntilRatedOrInCooldown()
    {
        // Once rated, two wins bring no prompt. With the rating cleared, closing the prompt
        // instead of rating still holds it back for the next two wins.
        WinTwice();
        Assert.True(Active("Rate"));
        Do("click Rate/Confirm");
        Assert.Contains("rate the game on local", output.ToString());
        Assert.True(!Active("Rate") && GameManager.instance.HasRate);
        Restart();
        WinTwice();
        Assert.False(Active("Rate"));
        GameManager.instance.HasRate = false;
        Restart();
        WinTwice();
        Do("click Rate/Close");
        Restart();
        WinTwice();
        Assert.False(Active("Rate"));
    }

    [Fact]
    public void SignInMarksTodayAndKeepsTheCoins()
    {
        PlayerPrefs.SetInt("Coin", 30);
        Do("click Title/SignIn");
        Assert.Equal("30", Text("SignInPanel/CG/BG/CoinText"));
        Assert.True(Active("SignInPanel/CG/BG/1/Get") && !Active("SignInPanel/CG/BG/2/Get"));
        // Signing in adds 15 coins, 30 to 45. At 0.9 s the shown count is still between 30 and 44,
        // and it reaches 45 a second later.
        Do("click SignInPanel/CG/BG/Open", "wait 0.9");
        Assert.True(Active("SignInPanel/CG/BG/1/HasGet") && !Active("SignInPanel/CG/BG/1/Get"));
        Assert.False(Active("SignInPanel/CG/BG/Open"));
        int counting = int.Parse(Text("SignInPanel/CG/BG/CoinText"));
        Assert.InRange(counting, 30, 44);
        Do("wait 1");
        Assert.Equal("45", Text("SignInPanel/CG/BG/CoinText"));
        Do("click SignInPanel/CG/BG/Close", "wait 0.5");
        Assert.False(Active("SignInPanel"));
        Restart();
        Do("click Title/SignIn");
        Assert.True(Active("SignInPanel/CG/BG/1/HasGet") && !Active("SignInPanel/CG/BG/Open"));
        Assert.Equal("45", Text("SignInPanel/CG/BG/CoinText"));
        // Moving the last sign-in back one day, in ticks, makes day two available.
        PlayerPrefs.SetString("lastSignTime", DateTime.Now.AddDays(-1).Ticks.ToString());
        Restart();
        Do("click Title/SignIn");
        Assert.True(Active("SignInPanel/CG/BG/2/Get") && Active("SignInPanel/CG/BG/Open"));
        // The seventh sign-in fills the row, on a channel the SDK has not named too.
        PlayerPrefs.SetInt("SignDay", 6);
        TJApp.channel = null;
        Do("click SignInPanel/CG/BG/Close", "wait 0.5", "click Title/SignIn", "click SignInPanel/CG/BG/Open");
        Do("click SignInPanel/CG/BG/Close", "wait 0.5", "click Title/SignIn");
        Assert.True(Active("SignInPanel/CG/BG/1/HasGet") && Active("SignInPanel/CG/BG/7/HasGet"));
        // Game code runs its messages and callbacks through Guard, which logs an exception instead
        // of throwing it, so the captured output is where one would show.
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
