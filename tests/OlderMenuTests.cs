/*
 * Drives the menu layer through a shared test harness: each test starts a scene, optionally with
 * seeded saved preferences, feeds it scripted input such as clicks, holds, waits and a quit, then
 * checks which panels are shown, on-screen texts, stored preferences and the lines written to the
 * log. Some tests set fields on the ad manager, reward manager and UI controller singletons
 * directly to force a branch, such as ads not being ready, and they do this only after Start has
 * run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The older menu screens and buttons of UIController.cs.</summary>
public class OlderMenuTests : GameTest
{
    [Fact]
    public void EachScreenOpensOverTheMenuAndClosesBackToIt()
    {
        Start();
        // The loading screen is up right after start, and the check after the loop expects it gone
        // by then.
        Assert.True(Obj("Loading").activeSelf);
        // Each tuple names an opening button, the screen it must show and the close button that
        // must bring the menu back; the screen name is passed as the assertion message so a
        // failure points at the pair that broke.
        foreach (var (open, screen, close) in new[] { ("OptionsButton", "OptionsPanel", "OptionsClose"), ("SkinButton", "DronesPanel", "SkinClose"),
            ("DifficultyButton", "DifficultyPanel", "DifficultyClose"), ("DailyRewardButton", "DailyRewardPanel", "DailyRewardClose"),
            ("StoreButton", "StorePanel", "StoreClose"), ("LeaderboardButton", "LeaderboardPanel", "LeaderboardClose") })
        {
            Run("click " + open);
            Assert.True(Shown(screen) && !Shown("MenuPanel"), screen);
            Run("click " + close);
            Assert.True(!Shown(screen) && Shown("MenuPanel"), screen);
        }
        Assert.False(Obj("Loading").activeSelf);
        // The two share buttons are checked by their link objects becoming visible, and the
        // website button by the opened URL in the log.
        Run("click ShareIOSButton", "click ShareAndroidButton", "click WebsiteButton");
        Assert.True(Shown("ShareLinkIOS") && Shown("ShareLinkAndroid"));
        Assert.Contains("[url opened] http://www.studio.example/", Log);
        Run("click ExitButton");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void HourlyRewardPlaysAnAdOrSaysOneIsOnTheWay()
    {
        Start();
        Run("click HourlyAdButton");
        Assert.Contains("[ad] interstitial shown", Log);
        // With no ad ready, the same button must show a dialog instead of an ad.
        AdvManager.instance.adReady = false;
        Run("click HourlyAdButton");
        Assert.Contains("[dialog] Reward ad on the way, please try again once more [OK]", Log);
    }

    [Fact]
    public void AFinishedVideoStartsTheHourlyCountingOnlyWhenAwaited()
    {
        Start();
        // A finished video while no hourly reward is awaited must save no start time; only after
        // the wait flag is set does it store the start time and clear the flag.
        AdvManager.instance.showVideo();
        Assert.False(PlayerPrefs.HasKey("HOURLY_START_TIME"));
        DailyRewardManager.Instance.is_waiting_for_hourly = true;
        AdvManager.instance.showVideo();
        Assert.True(PlayerPrefs.HasKey("HOURLY_START_TIME"));
        Assert.False(DailyRewardManager.Instance.is_waiting_for_hourly);
    }

    [Fact]
    public void PunishmentTypeSetsItsCountAndTheVideoCountsOneUp()
    {
        Start();
        // Kinds 0 to 3 must give counts 9, 4, 7 and 1 in that order, because the results are
        // compared as an ordered sequence.
        Assert.Equal(new[] { "9 TIMES", "4 TIMES", "7 TIMES", "1 TIMES" }, Enumerable.Range(0, 4).Select(kind =>
        {
            UIController.instance.showPunishTextWithType(kind);
            return Text("Punishment");
        }));
        // Kind 0 is set again so the count starts at 9, and one rewarded video must raise it to
        // 10.
        UIController.instance.showPunishTextWithType(0);
        Run("click DailyRewardButton", "click PunishmentVideoButton");
        Assert.Equal("10 TIMES", Text("Punishment"));
        Assert.Contains("[analytics] GAEvent:SHOWCLICKED_PUNISH 1", Log);
        Assert.Contains("[ad] rewarded video shown", Log);
    }

    [Fact]
    public void OlderStartNewGameRestartSecondChanceAndContinueButtons()
    {
        // Best score 9 is seeded so the restart check below can see it still shown as "BEST : 9"
        // and still saved as 9.
        Start(("lastLevel", 3), ("BEST_SCORE", 9));
        AdvManager.instance.adReady = false;
        Run("click OldStartButton");
        Assert.Equal(GameState.InGame, GameController.gameState);
        Assert.False(Shown("MenuPanel"));
        // A one-second hold is expected to end the run here, so each older end-screen button is
        // pressed with the end panel up.
        Run("hold 1", "click OldSecondChanceButton");
        Assert.Contains("[analytics] GAEvent:SHOWCLICKED_SECCHANCE 1", Log);
        Assert.True(!Shown("EndPanel") && Shown("OuterCircle"));
        Assert.Equal(GameState.InGame, GameController.gameState);
        Run("hold 1", "click RestartButton");
        Assert.True(GameController.CanShoot && Shown("HUD") && !Shown("EndPanel"));
        Assert.Equal("BEST : 9", Text("BestScore"));
        Assert.Equal(9, PlayerPrefs.GetInt("BEST_SCORE"));
        Run("hold 1", "click NewGameButton");
        Assert.True(!Shown("EndPanel") && !Shown("MenuPanel"));
        Assert.Equal(GameState.Menu, GameController.gameState);
        // The stage passed panel is switched on by hand so the continue button can be checked on
        // its own.
        Obj("StagePassedPanel").SetActive(true);
        Run("click ContinueButton");
        Assert.False(Shown("StagePassedPanel"));
        Assert.Equal(GameState.InGame, GameController.gameState);
    }

    [Fact]
    public void RateUsButtonRunsTheRateUsCheck()
    {
        Start(("GAME_PLAY_COUNT", 1));
        Run("click RateUsButton");
        Assert.True(Shown("RateUsPanel"));
    }

    [Fact]
    public void QuittingSavesTheLeaveDate()
    {
        Start();
        Run("quit");
        // The leave time is saved as today's date at midnight in string form, so the check only
        // fails if the run crosses midnight.
        Assert.Equal(System.DateTime.Now.Date.ToString(), PlayerPrefs.GetString("LEAVE_TIME"));
    }

    [Fact]
    public void TheChanceTableHoldsTheLockedIconsByWeight()
    {
        Start();
        // The private field is read by reflection, so renaming it breaks this test at run time,
        // not at compile time.
        var table = (int[])typeof(UIController).GetField("chancesSpace", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(UIController.instance);
        // Thirty 1s followed by twenty 2s make fifty entries, so a uniform pick from the table
        // lands on 1 three times in five.
        Assert.Equal(Enumerable.Repeat(1, 30).Concat(Enumerable.Repeat(2, 20)), table);
    }
}
