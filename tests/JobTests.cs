/*
 * Runs each job from the start of the game through GameTest. Each test seeds PlayerPrefs through
 * Launch, drives the scene with text commands through Do, then checks printed lines, shown objects
 * and saved values. Launch can run more than once in a test. The prefs file is kept for the whole
 * test, so a later launch reads back what the earlier run saved. Printed empties the captured
 * console, so each check sees only what came after the previous call.
 */
using com.example.mylibrary;
using UnityEngine;
using Xunit;

/// <summary>One test a job of jobs.md, from the start.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Leaderboard ids used as keys in Social.scores and in the printed score posts: StageBoard
    /// gets the challenge progress (StageMissionNum1) and ScoreBoard gets the highscore
    /// (StageMissionNum2).
    /// </summary>
    const string StageBoard = "YOUR_LEADERBOARD_ID_STAGE", ScoreBoard = "YOUR_LEADERBOARD_ID_SCORE";

    [Fact]
    public void J1_Launch()
    {
        // With this save, launch posts 4 to StageBoard and 6 to ScoreBoard, and the player loads
        // the kill and death counters 7 and 3.
        Launch(("StageMissionNum1", 4), ("StageMissionNum2", 6), ("DestroyNum", 7), ("DeadNum", 3));
        var printed = Printed();
        foreach (var line in new[] { "[music] menu_bgm", "[ads] banner shown", "[plug-in] initialised", "signed in",
                     "score 4 to " + StageBoard, "score 6 to " + ScoreBoard })
            Assert.Contains(line, printed);
        // By the end of the two-second wait in Launch, the splash, the warning and any popup are
        // gone.
        Assert.False(Shown("CompanyBack") || Shown("WarningMsg") || Shown("PopUp"));
        Assert.Equal((7, 3), (player.destroyNum, player.deadNum));
        // Progress 4 is below the unlock, so the highscore button keeps its off sprite.
        Assert.Same(menu.highscoreOffSpr, menu.highScoreBtn.GetComponent<UnityEngine.UI.Image>().sprite);

        // Progress 11 means challenge 10 is cleared, because clearing challenge 1 saves 2 (see
        // J3). That opens highscore mode and shows its message.
        Launch(("StageMissionNum1", 11));
        Assert.Equal("Highscore mode\nhas opened", Message);
        Assert.Same(menu.highscoreSpr, menu.highScoreBtn.GetComponent<UnityEngine.UI.Image>().sprite);
        // This relaunch reads the same prefs file, so the mode is already open and no popup
        // appears again.
        Launch();
        Assert.False(Shown("PopUp"));
    }

    [Fact]
    public void J2_NewerMarketVersion_PausesWithUpdatePopup()
    {
        // The app version is 1.0 from the GameTest constructor, so a market version of 1.1 is
        // newer. The game pauses and shows a single OK button.
        UnityBinder.marketVersion = "1.1";
        Launch();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Update Ok?", Message);
        Assert.True(Shown("OK") && !Shown("Yes") && !Shown("No") && !Shown("Ok"));
        Do("click PluginManager.UpdateOk");
        // OK opens the store page, and the open is recorded as an "[open]" line.
        Assert.Contains("[open] market://details?id=", Printed());

        (UnityBinder.appVersion, UnityBinder.marketVersion) = ("1.9", "1.10");
        Launch();
        Assert.Equal("Update Ok?", Message);
    }

    [Fact]
    public void J3_ChallengeCleared()
    {
        Launch();
        // A fresh save starts at challenge 1 and shows the tutorial.
        Do("click Menu.NormalStart", "wait 1");
        Assert.True(Shown("Tuto"));
        Assert.Equal("Challenge 1", menu.stageNum.text);
        // killFont counts the kills still needed, and challenge n needs n kills.
        Assert.Equal("1", player.killFont.text);
        Kill();
        Assert.Equal("0", player.killFont.text);
        Assert.Equal("success", player.result.AnimationName);
        // Progress is saved as soon as the challenge is cleared.
        Assert.Equal(2, PlayerPrefs.GetInt("StageMissionNum1"));
        // Two seconds after the clear, the new progress of 2 has been posted and the retry button
        // is up.
        Do("wait 2");
        Assert.Equal(2, Social.scores[StageBoard]);
        Assert.True(Shown("Reset2Btn"));

        // Challenge 95 needs 95 kills, so after one kill 94 remain.
        Launch(("NowLevelNum", 95));
        Do("click Menu.NormalStart");
        Kill();
        Assert.Equal("94", player.killFont.text);
    }

    [Fact]
    public void J4_DeathByMissOrByPass()
    {
        Launch(("StageMissionNum1", 2));
        Do("click Menu.NormalStart");
        // A tap with the blade off the enemy fails the run and shakes the camera.
        Miss();
        Assert.Equal("failed", player.result.AnimationName);
        Assert.True(player.cameraShake.shake > 0);
        Do("wait 1");
        // The death is counted in DeadNum once the one-second wait is over.
        Assert.Equal(1, PlayerPrefs.GetInt("DeadNum"));
        Assert.True(Shown("Reset2Btn") && Shown("IngameShopBtn") && player.blood.color.a > 0);

        // After a retry, ten seconds without a tap let the enemy get past. This second kind of
        // death is counted too, raising DeadNum to 2.
        Do("click Player.Reset", "wait 10");
        Assert.Equal("dead", player.playerSpain[0].AnimationName);
        Assert.Equal(2, PlayerPrefs.GetInt("DeadNum"));
    }

    [Fact]
    public void J5_RetryAfterClearIsNextChallenge_AfterDeathTheSame()
    {
        Launch();
        Do("click Menu.NormalStart");
        Kill();
        // A retry after a clear moves on to the next challenge.
        Do("wait 2", "click Player.Reset");
        Assert.Equal("Challenge 2", menu.stageNum.text);
        Miss();
        Do("wait 1", "click Player.Reset");
        // A retry after a death keeps the same challenge, removes the result and the retry button,
        // and brings a new enemy out.
        Assert.Equal("Challenge 2", menu.stageNum.text);
        Assert.False(Shown("Result") || Shown("Reset2Btn"));
        WaitForEnemy();
        Assert.True(Shown("Enemy"));
    }

    [Fact]
    public void J6_HighscoreLockedThenBestSaved()
    {
        Launch();
        // On a fresh save, highscore mode is locked, and its popup has one Ok button.
        Do("click Menu.HighScoreStart");
        Assert.Equal("Clear\nChallenge\n10 to open", Message);
        Do("click Menu.Ok");
        Assert.False(Shown("PopUp"));
        // The delete popup uses the same panel with Yes and No instead of Ok.
        Do("click Menu.Delete");
        Assert.True(Shown("Yes") && !Shown("Ok"));

        Launch(("StageMissionNum1", 11), ("ModeOpen", 1));
        Do("click Menu.HighScoreStart");
        Kill();
        // In highscore mode the stage label counts kills made, not kills left.
        Assert.Equal("HighScore 1", menu.stageNum.text);
        Miss();
        Do("wait 1");
        // After the death, the best of 1 is saved and posted to ScoreBoard.
        Assert.Equal(1, PlayerPrefs.GetInt("StageMissionNum2"));
        Assert.Equal(1, Social.scores[ScoreBoard]);
    }

    [Fact]
    public void J7_HomeBackToMenu()
    {
        Launch(("StageMissionNum1", 2));
        Do("click Menu.NormalStart");
        WaitForEnemy();
        // Drops the earlier output so the menu music checked below can only come from the home
        // button.
        Printed();
        Do("click Player.HomeBtn");
        Assert.Contains("[music] menu_bgm", Printed());
        Assert.True(Shown("NormalBtn") && Shown("HighScoreBtn") && Shown("MenuShopBtn"));
        Assert.False(Shown("Enemy") || Shown("HomeBtn") || Shown("StageNum"));
    }

    [Fact]
    public void J8_OptionsEnterRestartAndClose()
    {
        Launch(("StageMissionNum1", 3));
        Do("click Menu.NormalStart", "wait 1", "click Menu.Option");
        // Options pause the game and start at the current challenge, 3, which is the saved
        // progress.
        Assert.Equal((0f, "3"), (Time.timeScale, menu.level.text));
        Do("click Menu.StageLevelDown", "click Menu.OptionEnter");
        // Enter resumes play, saves the lowered level 2 and restarts at challenge 2.
        Assert.Equal((1f, 2), (Time.timeScale, PlayerPrefs.GetInt("NowLevelNum")));
        Assert.Equal("Challenge 2", menu.stageNum.text);

        WaitForEnemy();
        // Only Enter applies a changed level, so ReStart after lowering to 1 still replays
        // challenge 2.
        Do("click Menu.Option", "click Menu.StageLevelDown", "click Menu.ReStart");
        Assert.Equal("Challenge 2", menu.stageNum.text);
        WaitForEnemy();
        Assert.True(Shown("Enemy") && !Shown("Reset2Btn"));

        Do("click Menu.Option", "click Menu.OptionOut");
        Assert.Equal(1, Time.timeScale);
        // Leaving options resumes play with keyOn cleared.
        Assert.False(player.keyOn);
    }

    [Fact]
    public void J9_SoundOffKeptAcrossLaunches()
    {
        Launch();
        // The sound button turns the sound manager off, and the choice is saved for the next
        // launch.
        Do("click Menu.Sound");
        Assert.False(menu.soundMgr.activeSelf);
        Printed();
        Launch();
        Assert.False(menu.soundMgr.activeSelf);
        Assert.Same(menu.sndOffSpr, menu.soundBtn.GetComponent<UnityEngine.UI.Image>().sprite);
        // With sound off, the relaunch plays no music.
        Assert.DoesNotContain("[music]", Printed());
        // Once sound is back on, a click plays the click sound.
        Do("click Menu.Sound", "click Menu.Delete");
        Assert.Contains("[sound] click", Printed());
    }

    [Fact]
    public void J10_DeleteSave()
    {
        Launch(("StageMissionNum1", 5), ("StageMissionNum2", 7), ("NowLevelNum", 4));
        // No closes the popup. A second Delete while it is open also closes it, and nothing is
        // erased.
        Do("click Menu.Delete", "click Menu.No");
        Do("click Menu.Delete", "click Menu.Delete");
        Assert.False(Shown("PopUp"));
        Assert.Equal(5, PlayerPrefs.GetInt("StageMissionNum1"));
        Do("click Menu.Delete");
        Assert.Equal("Delete save\nAre you sure?", Message);
        Do("click Menu.Yes");
        // Yes resets the save to its defaults: progress 1, best 0, level 1.
        Assert.Equal((1, 0, 1), (PlayerPrefs.GetInt("StageMissionNum1"), PlayerPrefs.GetInt("StageMissionNum2"), PlayerPrefs.GetInt("NowLevelNum")));
    }

    [Fact]
    public void J12_PaidProductAddsItsCoins_UnpaidNothing()
    {
        Launch(("Coin", 30));
        Do("click Menu.MenuShop", "click PluginManager.Payment 2");
        // Without payment, product 2 only prints that it was not paid, and the coins stay at 30.
        Assert.Contains("[billing] product 2 not paid", Printed());
        Assert.Equal("30", scene.shop.coinText.text);
        UnityBinder.paid = true;
        Do("click PluginManager.Payment 2");
        // A paid product 2 adds 500 coins, so 30 + 500 = 530, shown and saved.
        Assert.Equal("530", scene.shop.coinText.text);
        Assert.Equal(530, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void J13_GooglePlayButtons()
    {
        Social.serviceUp = false;
        Launch();
        Do("click Menu.Google");
        // With the service down, the Google button only shows or hides the two buttons.
        Assert.True(Shown("RankingBtn") && Shown("AchievementBtn"));
        Do("click Menu.Google");
        Assert.False(Shown("RankingBtn") || Shown("AchievementBtn"));
        Social.serviceUp = true;
        Printed();
        // With the service up, the ranking button signs in, hides the buttons and lists StageBoard
        // with the fresh progress of 1.
        Do("click Menu.Google", "click GoogleManager.RederboadSignIn");
        Assert.False(Shown("RankingBtn"));
        var printed = Printed();
        Assert.Contains("signed in", printed);
        Assert.Contains("leaderboards: " + StageBoard + " 1", printed);
        Do("click Menu.Google", "click GoogleManager.AchievementsSignIn");
        Assert.Contains("[play games] achievements:", Printed());
        Assert.False(Shown("AchievementBtn"));
    }

    [Fact]
    public void J14_TenthKillPostsTheAchievement()
    {
        Launch(("StageMissionNum1", 3), ("DestroyNum", 9));
        Do("click Menu.NormalStart");
        Kill();
        // A kill raises 9 to 10, which reaches the first destroy tier. The tier is posted and
        // marked under its id in PlayerPrefs.
        Assert.Equal(10, PlayerPrefs.GetInt("DestroyNum"));
        Assert.True(Social.achievements.ContainsKey(GoogleManager.IDs.destroy00));
        Assert.Equal(1, PlayerPrefs.GetInt(GoogleManager.IDs.destroy00));
    }

    [Fact]
    public void J15_RewardVideoAndBanner()
    {
        Launch();
        // Thirty seconds in, video 0 plays the rewarded video and clears the menu's ad timer flag.
        Do("wait 30", "click Ads.ShowUnityAds 0");
        Assert.Contains("[ads] video rewardedVideo", Printed());
        Assert.False(menu.adsTime);
        Time.timeScale = 0;
        // Video 1 resumes play from a paused timeScale.
        Do("click Ads.ShowUnityAds 1");
        Assert.Equal(1, Time.timeScale);
        Do("click Ads.Hide_Banner");
        Assert.Contains("[ads] banner hidden", Printed());
    }

    [Fact]
    public void J16_BackKeyOnTheMenu()
    {
        Launch();
        // The first back on the menu asks to quit and shows the more-games button. A second back
        // closes the popup.
        Do("back");
        Assert.Equal("Do you really\nwant to exit?", Message);
        Assert.True(Shown("MoreGames"));
        Do("back");
        Assert.False(Shown("PopUp"));
        // With the Google buttons open, back closes them without asking to quit.
        Do("click Menu.Google", "back");
        Assert.False(Shown("RankingBtn") || Shown("PopUp"));
        // More games opens the developer page, and Yes on the quit popup quits.
        Do("back", "click Menu.QuiteMoreGames_Btn", "back", "click Menu.Yes");
        var printed = Printed();
        Assert.Contains("[open] http://play.google.com/store/apps/dev", printed);
        Assert.Contains("[quit]", printed);
    }

    [Fact]
    public void J17_Links()
    {
        Launch();
        Do("click Menu.MoreGames", "click Menu.Banner1", "click Menu.Banner2", "click Menu.Banner3");
        var printed = Printed();
        Assert.Contains("[open] http://play.google.com/store/apps/dev", printed);
        Assert.Contains("bannergame1", printed);
        Assert.Contains("bannergame3", printed);
        // BannerExit hides the in-game banner.
        Do("click Menu.BannerExit");
        Assert.False(Shown("InGameBanner"));
    }
}
