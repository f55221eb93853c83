/*
 * Each test starts the scene through GameTest.Start with chosen saved values, drives it with
 * Player commands (clicks, holds, waits and keys) and then checks objects found by name. Saved
 * data sits in one temporary file per test, so a second Start in the same test still sees what the
 * first one saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start, shooting, stations, game over and the debug keys.</summary>
public class CoreTests : GameTest
{
    [Fact]
    public void StartBuildsTheSavedLevelAndShowsTheMenu()
    {
        // lastLevel 3 selects levels[2], one less than the level number, and that level's first
        // stage sets the expected piece count.
        Start(("lastLevel", 3));
        var level = GameController.instance.levelController.levels[2].stages[0];
        Assert.Equal(level.towerCount, Count<Parca>());
        Assert.Equal("5", Text("TowerCount"));
        Assert.Equal("Level 3", Text("LevelText"));
        Assert.True(Shown("MenuPanel"));
        Assert.Equal(new[] { true, true, true, true, false, true, true, true }, Enumerable.Range(0, 8).Select(i => Shown("OuterCircleSegment" + i)));
        Assert.False(Shown("InnerCircle"));
        Assert.False(Shown("Station3"));
        Assert.True(Shown("BossText"));
        // At the start, Station1, the current station, is black and Station2, still ahead, is
        // grey; clearing a station turns the next one black, as the station test checks.
        Assert.Equal(Color.black, Get<Image>("Station1").color);
        Assert.Equal(Color.grey, Get<Image>("Station2").color);
        var theme = ThemeController.instance.themes[3];
        Assert.Equal(theme.towerColor1, Get<MeshRenderer>("Piece3a(Clone)").shownColor);
        Assert.Equal(theme.obstacleColor2, Get<MeshRenderer>("OuterCircleSegment0").shownColor);
        Assert.Equal("Background0", Get<Image>("Background").sprite.name);
    }

    [Fact]
    public void PlayButtonStartsARun()
    {
        Start();
        Run("click PlayButton");
        Assert.False(Shown("MenuPanel"));
        Assert.Equal(GameState.InGame, GameController.gameState);
        Assert.Equal("0", Text("Score"));
    }

    [Fact]
    public void HoldingLowFiresBallsWithTheSelectedSkinButNotInTheMenuOrFromTheTop()
    {
        Start(("LAST_SELECTED_FIRE_SKIN_GRID_ITEM", 2));
        // Neither the hold made in the menu nor the one given 1800 (the test name's shot from the
        // top) may fire a ball.
        Run("hold 0.5");
        Run("click PlayButton", "hold 0.5 1800");
        Assert.Equal(0, Count<BallScript>());
        Run("hold 0.5");
        var ball = Object.FindObjectsOfType<BallScript>().First();
        // Of the ball's first eight children, only FireModel2 must be active, matching the saved
        // skin 2.
        Assert.Equal(new[] { "FireModel2" }, Enumerable.Range(0, 8).Select(ball.transform.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.gameObject.name));
        Assert.True(ball.GetComponent<Rigidbody>().velocity.z > 9);
    }

    [Fact]
    public void ABallThatHitsTheStackFadesTheBottomPieceAndDropsTheRest()
    {
        Start(("lastLevel", 1));
        Run("click PlayButton", "hold 0.3", "wait 0.8");
        var bottom = Object.FindObjectsOfType<Parca>().OrderBy(p => p.transform.position.y).First();
        Run("wait 0.2");
        Assert.InRange(bottom.GetComponent<MeshRenderer>().material.color.a, 0, .99f);
        // The fade goes through the bottom piece's own copy made by Renderer.material, so the
        // shared material, checked on Piece1b, keeps alpha 1.
        Assert.Equal(1f, Get<MeshRenderer>("Piece1b(Clone)").sharedMaterial.color.a);
        Run("wait 0.2");
        Assert.True(bottom.gameObject.destroyed);
        // With the bottom piece gone, the two remaining pieces have dropped to y 5.18 and 5.29,
        // rounded to two places.
        Assert.Equal(new[] { 5.18f, 5.29f }, Object.FindObjectsOfType<Parca>().Select(p => (float)System.Math.Round(p.transform.position.y, 2)));
        Assert.Equal("1", Text("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("BEST_SCORE"));
        Assert.Equal("2", Text("TowerCount"));
    }

    [Fact]
    public void ClearingAStationThatIsNotTheLastBuildsTheNextOne()
    {
        Start(("lastLevel", 1));
        Run("click PlayButton", "hold 1", "wait 0.5");
        Assert.Equal("STAGE COMPLETED !", Text("StageCompleted"));
        Assert.False(BlockController.instance.outerCircle.canRotate);
        Assert.False(Shown("OuterCircle"));
        Run("wait 1.2");
        Assert.Equal("", Text("StageCompleted"));
        Assert.Equal("4", Text("TowerCount"));
        Assert.Equal(4, Count<Parca>());
        Assert.Equal(Color.black, Get<Image>("Station2").color);
    }

    [Fact]
    public void ABallThatMeetsARingSegmentEndsTheRun()
    {
        Start(("lastLevel", 3));
        Run("click PlayButton", "hold 1");
        Assert.Contains("Game Over", Log);
        Assert.Equal(GameState.Menu, GameController.gameState);
        Assert.False(Shown("OuterCircle"));
        Assert.Equal(0, Count<BallScript>());
    }

    [Fact]
    public void DebugKeysAddGoldAndClearSavedDataInADevelopmentBuildOnly()
    {
        Start(("lastLevel", 4));
        Run("key W", "key Z");
        Assert.Equal("0", Text("Gold"));
        Assert.True(PlayerPrefs.HasKey("lastLevel"));
        System.Environment.SetEnvironmentVariable("DEVELOPMENT_BUILD", "1");
        // The second Start reads the same saved-data file, so lastLevel 4 is still there for the Z
        // key to delete.
        Start();
        Run("key W");
        Assert.Equal("50", Text("Gold"));
        Run("key Z");
        Assert.False(PlayerPrefs.HasKey("lastLevel"));
        Assert.Equal("0", Text("Gold"));
    }

    [Fact]
    public void AnotherAppIdentifierRemovesTheGameControllerAfterTheLevelIsBuilt()
    {
        // GameTest's constructor sets APP_IDENTIFIER back to null, so this value holds for this
        // test only.
        System.Environment.SetEnvironmentVariable("APP_IDENTIFIER", "com.example.copy");
        Start();
        Assert.Null(Obj("GameController"));
        Assert.Equal(3, Count<Parca>());
    }
}
