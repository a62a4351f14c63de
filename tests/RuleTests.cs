/*
 * Checks, one at a time, the rules the jobs rely on: achievement tiers and when they are kept, the
 * bounds of the options level, interstitial timing, kill counting and what a run saves, and the
 * order in which the back key closes screens during a game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Achievements_HighestTierPostedOnce_KeptOnlyWhenThePostSucceeds()
    {
        Launch();
        var google = scene.googleManager;
        // 60 reaches the second stage tier. Only that tier is posted and marked, not the one below
        // it, and 70 posts nothing new.
        google.StageAchievement(60);
        google.StageAchievement(70);
        Assert.Single(Printed().Split("achievement ").Skip(1));
        Assert.Equal(1, PlayerPrefs.GetInt(GoogleManager.IDs.stage02));
        Assert.Equal(0, PlayerPrefs.GetInt(GoogleManager.IDs.stage01));
        // 19 reaches no score tier, so nothing is posted.
        google.ScoreAchievement(19);
        Assert.DoesNotContain("achievement", Printed());

        Social.serviceUp = false;
        Launch();
        // With the service down the post fails, so the tier stays unmarked until the same call
        // succeeds after sign-in.
        scene.googleManager.DeadAchievement(1000);
        Assert.Equal(0, PlayerPrefs.GetInt(GoogleManager.IDs.dead04));
        Social.serviceUp = true;
        Do("click GoogleManager.AchievementsSignIn");
        scene.googleManager.DeadAchievement(1000);
        Assert.Equal(1, PlayerPrefs.GetInt(GoogleManager.IDs.dead04));
    }

    [Fact]
    public void OptionsLevel_StaysBetweenOneAndTheHighestCleared()
    {
        Launch(("StageMissionNum1", 2), ("NowLevelNum", 1));
        // With progress 2, the level cannot go below 1 or above 2.
        Do("click Menu.NormalStart", "click Menu.Option", "click Menu.StageLevelDown");
        Assert.Equal("1", menu.level.text);
        Do("click Menu.StageLevelUp", "click Menu.StageLevelUp");
        Assert.Equal("2", menu.level.text);
    }

    [Fact]
    public void Interstitial_NeverWithin30Seconds_NorAfterAdsOut()
    {
        Launch();
        // Launch's two seconds plus 27 stay under 30, so neither check shows an ad.
        Do("click Menu.AdsCheck 10", "wait 27", "click Menu.AdsCheck 10");
        Assert.DoesNotContain("interstitial", Printed());
        // After two more seconds one check shows an ad, and the check right after it does not.
        Do("wait 2", "click Menu.AdsCheck 10", "click Menu.AdsCheck 10");
        Assert.Single(Printed().Split("interstitial shown").Skip(1));
        Do("click Menu.AdsOut", "wait 31", "click Menu.AdsCheck 10");
        Assert.DoesNotContain("interstitial", Printed());
    }

    [Fact]
    public void Kills_CountDown_ClearSavesOnlyAFurtherChallenge_HighscoreKeepsTheBest()
    {
        Launch(("StageMissionNum1", 5), ("NowLevelNum", 2));
        Do("click Menu.NormalStart");
        Kill();
        // At level 2, two kills are needed, so one remains after the first.
        Assert.Equal("1", player.killFont.text);
        Kill();
        // The clear saves level 3, but progress stays at 5 because 3 is not further than 5.
        Assert.Equal((5, 3), (PlayerPrefs.GetInt("StageMissionNum1"), PlayerPrefs.GetInt("NowLevelNum")));

        Launch(("StageMissionNum1", 11), ("ModeOpen", 1), ("StageMissionNum2", 5));
        Do("click Menu.HighScoreStart");
        Kill();
        Do("click Player.HomeBtn");
        // One kill does not beat the best of 5, so the best is kept.
        Assert.Equal(5, PlayerPrefs.GetInt("StageMissionNum2"));
        Do("click Menu.HighScoreStart");
        for (int i = 0; i < 6; i++) Kill();
        Assert.Equal("HighScore 6", menu.stageNum.text);
        Do("click Player.HomeBtn");
        Assert.Equal(6, PlayerPrefs.GetInt("StageMissionNum2"));
    }

    [Fact]
    public void BackKeyInAGame_OptionsThenShopConfirmThenShopThenHome()
    {
        Launch(("StageMissionNum1", 2));
        // During a game, back opens options and a second back closes them. After a miss, back does
        // not open options.
        Do("click Menu.NormalStart", "wait 1", "back");
        Assert.True(Shown("PopUp_Option"));
        Do("back");
        Assert.False(Shown("PopUp_Option"));
        Miss();
        Do("back");
        Assert.False(Shown("PopUp_Option"));
        Do("wait 1", "click Menu.IngameShop", "click Shop.Character 1", "back");
        // In the shop, back first closes the buy popup, then the shop, then goes from the result
        // screen to the menu.
        Assert.True(Shown("ShopPanel") && !Shown("PopUp"));
        Do("back");
        Assert.True(!Shown("ShopPanel") && Shown("Reset2Btn") && Shown("IngameShopBtn"));
        Do("back");
        Assert.True(Shown("NormalBtn"));
    }
}
