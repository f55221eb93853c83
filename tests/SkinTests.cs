/*
 * Checks the skin shop through the same harness: fire and drone grids built from the saved
 * unlocked lists and last selections, the two tabs and their text colours, the finger hint,
 * selecting owned skins and buying locked ones with gold. Unlocked lists are seeded as strings of
 * underscore-wrapped indices, and the tests read grid items, their marks and their buttons
 * straight from the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The skin shop: grids, tabs, the finger hint, selecting and buying.</summary>
public class SkinTests : GameTest
{
    static bool Pressable(string item) => Get<Button>(item).interactable;

    [Fact]
    public void GridsAreBuiltFromSavedDataWithTabsFingerHintAndNoShootingWhileOpen()
    {
        System.Environment.SetEnvironmentVariable("DEVELOPMENT_BUILD", "1");
        Start(("LAST_SELECTED_DRONES_SKIN_GRID_ITEM", 2), ("UNLOCKED_DRONES_SKINS", "_0__2_"));
        // Eight fire grid items must exist, with the prefab left out of the count.
        Assert.Equal(8, Engine.objects.Count(g => g.GetComponent<FireSkinGridItem>() != null && !g.isPrefab));
        // Selection 2 marks only item 2, while the unlocked string holding 0 and 2 owns items 0
        // and 2 but not 1.
        Assert.Equal(new[] { false, false, true }, new[] { 0, 1, 2 }.Select(i => Get<DronesSkinGridItem>("DroneSkin" + i).selectedMark.activeSelf));
        Assert.Equal(new[] { true, false, true }, new[] { 0, 1, 2 }.Select(i => Get<DronesSkinGridItem>("DroneSkin" + i).isBought));
        Assert.Equal("SOON", Get<DronesSkinGridItem>("DroneSkin6").priceText.text);
        Assert.False(Shown("SkinFinger"));
        Run("key W", "key W");
        Assert.True(Shown("SkinFinger"));
        Run("click PlayButton", "click SkinButton");
        Assert.True(Shown("DronesPanel"));
        // The active tab text is orange, red 1, green 120/255 and blue 0, and it turns black once
        // the other tab is chosen.
        Assert.Equal(new Color(1, 120f / 255, 0), Get<Text>("DronesTab").color);
        Run("click FiresTab");
        Assert.True(Shown("FiresPanel"));
        Assert.False(Shown("DronesPanel"));
        Assert.Equal(Color.black, Get<Text>("DronesTab").color);
        // Holding while the shop is open must fire no ball.
        Run("hold 1");
        Assert.Empty(Object.FindObjectsOfType<BallScript>());
    }

    [Fact]
    public void SelectingAnOwnedFireSkinSavesItForTheNextBalls()
    {
        Start(("UNLOCKED_FIRE_SKINS", "_0__3_"));
        Run("click SkinButton", "click FiresTab", "click FireSkin3", "click SkinClose");
        Assert.Equal(3, PlayerPrefs.GetInt("LAST_SELECTED_FIRE_SKIN_GRID_ITEM"));
        Assert.False(Get<FireSkinGridItem>("FireSkin0").selectedMark.activeSelf);
        Run("click PlayButton", "hold 0.3");
        // The chosen fire skin shows as the ball's child at the same index, 3.
        Assert.True(Object.FindObjectsOfType<BallScript>().Single().transform.GetChild(3).gameObject.activeSelf);
    }

    [Fact]
    public void SelectingAnOwnedDroneSkinSwapsTheDrone()
    {
        Start(("UNLOCKED_DRONES_SKINS", "_0__4_"));
        Assert.True(Shown("DroneModel0"));
        Run("click SkinButton", "click DroneSkin4");
        Assert.Equal(4, PlayerPrefs.GetInt("LAST_SELECTED_DRONES_SKIN_GRID_ITEM"));
        Assert.True(Shown("DroneModel4"));
        Assert.False(Shown("DroneModel0"));
    }

    [Fact]
    public void BuyingASkinSpendsItsPriceOwnsAndSelectsIt()
    {
        // 1100 gold less 900 spent on the two buys leaves 200, and item 7 is bought first, so its
        // index comes before 6 in the saved string.
        Start(("GoldCount", 1100));
        Run("click SkinButton");
        Assert.False(Pressable("DroneSkin6"));
        Run("click FiresTab", "click FireSkin7", "click FireSkin6");
        Assert.Equal("200", Text("Gold"));
        Assert.Equal("_0__7__6_", PlayerPrefs.GetString("UNLOCKED_FIRE_SKINS"));
        Assert.Equal(6, PlayerPrefs.GetInt("LAST_SELECTED_FIRE_SKIN_GRID_ITEM"));
        Assert.Contains("[analytics] GAEvent:FIRES_SKIN_BOUGHT_7 1", Log);
        Assert.False(Get<FireSkinGridItem>("FireSkin7").lockImage.activeSelf);
        // Afterwards the unbought item 5 must not be pressable, while the owned item 7 is.
        Assert.False(Pressable("FireSkin5"));
        Assert.True(Pressable("FireSkin7"));
    }
}
