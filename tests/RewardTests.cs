/*
 * Plays whole rounds through the same harness to check money and the end-of-run flow: clearing a
 * level and collecting its prize once or tripled through a rewarded ad, the second chance offer
 * and its timeout, retry and home, level indices past the last level, and when the rate-us panel
 * appears. Several tests restart the scene mid-test with other saved preferences, or switch off ad
 * readiness, to reach the branch taken when no ad can play.
 */
using UnityEngine;
using Xunit;

/// <summary>Rewards, rewarded ads, the end screens and the rate-us panel.</summary>
public class RewardTests : GameTest
{
    [Fact]
    public void ClearingTheLastStationPaysAndCollectReturnsToTheNextLevelThenShowsAnAd()
    {
        Start(("lastLevel", 1));
        ClearLevelOne();
        // The prize text and the saved next level are already in place before Collect is pressed.
        Assert.Equal("You have earned 50 golds !", Text("PrizeTitle"));
        Assert.Equal(2, PlayerPrefs.GetInt("lastLevel"));
        Run("click CollectButton");
        Assert.Equal("50", Text("Gold"));
        Assert.True(Shown("MenuPanel"));
        Assert.Equal("Level 2", Text("LevelText"));
        Assert.Equal("5", Text("TowerCount"));
        // No ad may appear at collect time; the interstitial must follow one second later.
        Assert.DoesNotContain("[ad]", Log);
        Run("wait 1");
        Assert.Contains("[ad] interstitial shown", Log);
    }

    [Fact]
    public void CollectX3PaysThreeTimesWhenARewardedAdIsReady()
    {
        Start(("lastLevel", 1));
        ClearLevelOne();
        // The short wait lets the rewarded ad finish, and 50 golds times three gives the 150
        // shown.
        Run("click CollectX3Button", "wait 0.3");
        Assert.Equal("150", Text("Gold"));
        Assert.True(Shown("MenuPanel"));
        Assert.Equal("Level 2", Text("LevelText"));
        // Restarting with ads off checks the fallback, where Collect X3 leaves the prize screen up
        // instead of paying.
        Start(("lastLevel", 1));
        AdvManager.instance.adReady = false;
        ClearLevelOne();
        Run("click CollectX3Button");
        Assert.True(Shown("Prize"));
    }

    [Fact]
    public void SecondChanceIsOfferedOnceARunAndResumesTheRun()
    {
        Start(("lastLevel", 3));
        Run("click PlayButton", "hold 1", "wait 2.5");
        Assert.True(Shown("SecondChancePanel"));
        // At 2.5 seconds the fill must be between 0.45 and 0.55, about half of the five-second
        // window the next test relies on.
        Assert.InRange(Get<UnityEngine.UI.Image>("SecondChanceTimer").fillAmount, .45f, .55f);
        Run("click UseSecondChanceButton");
        Assert.Equal(GameState.InGame, GameController.gameState);
        Assert.True(BlockController.instance.outerCircle.canRotate);
        // A second loss in the same run skips the offer and goes straight to the end panel.
        Run("hold 1");
        Assert.False(Shown("SecondChancePanel"));
        Assert.True(Shown("EndPanel"));
    }

    [Fact]
    public void SkipTimeOutOrNoAdShowsTheEndPanelWithTheLevelRebuilt()
    {
        Start(("lastLevel", 3), ("BEST_SCORE", 7));
        // Four seconds into the offer the end panel must still be hidden, and one more second must
        // bring it up.
        Run("click PlayButton", "hold 1", "wait 4");
        Assert.False(Shown("EndPanel"));
        Run("wait 1");
        Assert.True(Shown("EndPanel"));
        Assert.Equal("0", Text("EndScore"));
        Assert.Equal("BEST:7", Text("EndBest"));
        // Five Parca objects must be back after the timeout.
        Assert.Equal(5, Count<Parca>());
        // The retried run gets a new offer, and Skip must end it at once.
        Run("click RetryButton", "hold 1", "click SkipButton");
        Assert.True(Shown("EndPanel"));
        Start(("lastLevel", 3));
        AdvManager.instance.adReady = false;
        Run("click PlayButton", "hold 1");
        Assert.True(Shown("EndPanel"));
    }

    [Fact]
    public void RetryAndHomeShowAnAdAndResetTheScore()
    {
        Start(("lastLevel", 1));
        AdvManager.instance.adReady = false;
        Run("click PlayButton", "hold 0.3", "wait 4.5", "hold 1");
        Assert.Equal("1", Text("EndScore"));
        Run("click RetryButton");
        Assert.Equal("0", Text("Score"));
        Assert.False(Shown("MenuPanel"));
        Assert.Equal(GameState.InGame, GameController.gameState);
        Assert.Contains("[ad] interstitial shown", Log);
        Run("hold 1", "click HomeButton");
        Assert.True(Shown("MenuPanel"));
        // Splitting on the marker gives one more piece than there are matches, so length minus one
        // counts two interstitials, one from retry and one from home.
        Assert.Equal(2, Log.Split("[ad] interstitial shown").Length - 1);
    }

    [Fact]
    public void LevelsPastTheLastCycleThroughIndicesTenToTwentyFour()
    {
        // Level 26 must use index 10 and level 40 index 24, fourteen levels and fourteen indices
        // further on, which fits a cycle over the fifteen indices 10 to 24.
        Start(("lastLevel", 26));
        Assert.Equal("Level 26", Text("LevelText"));
        Assert.Equal(GameController.instance.levelController.levels[10].stages[0].towerCount.ToString(), Text("TowerCount"));
        Start(("lastLevel", 40));
        Assert.Equal(GameController.instance.levelController.levels[24].stages[0].towerCount.ToString(), Text("TowerCount"));
    }

    [Fact]
    public void RateUsShowsByLaunchCountAndLevelOnceASessionAndNeverAfterAVote()
    {
        // With launch count 1 the panel appears after the level 1 collect; Rate Later then keeps
        // it hidden for the rest of the session.
        Start(("lastLevel", 1), ("GAME_PLAY_COUNT", 1));
        AdvManager.instance.adReady = false;
        ClearLevelOne();
        Run("click CollectButton");
        Assert.True(Shown("RateUsPanel"));
        Run("click RateLater", "click RateUsButton");
        Assert.False(Shown("RateUsPanel"));
        // With launch count 0, level 3 shows no panel but level 4 does, and voting opens the store
        // page.
        Start(("lastLevel", 3), ("GAME_PLAY_COUNT", 0));
        Run("click RateUsButton");
        Assert.False(Shown("RateUsPanel"));
        Start(("lastLevel", 4), ("GAME_PLAY_COUNT", 0));
        Run("click RateUsButton", "click RateVote");
        Assert.Contains("[url opened] https://play.google.com/store/apps/details?id=" + Scene.AppIdentifier, Log);
        // The plain restart keeps the saved vote, so the panel must stay hidden.
        Start();
        Run("click RateUsButton");
        Assert.False(Shown("RateUsPanel"));
    }
}
