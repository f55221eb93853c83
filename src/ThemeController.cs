/*
 * Applies a per-level colour theme and background sprite. ChooseThemeForLevel writes the chosen
 * Theme's four colours into shared materials, so every renderer that uses those materials changes
 * colour at once. ChooseLevelBG picks the background sprite by the same modulo rule.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so the theme list can be edited in the Inspector.
/// </summary>
[System.Serializable]
public class Theme
{
    public Color towerColor1;
    public Color towerColor2;
    public Color obstacleColor1;
    public Color obstacleColor2;
}
public class ThemeController : MonoBehaviour
{
    public List<Theme> themes;
    public Theme selectedTheme;
    [SerializeField] public List<Sprite> bgs;
    [SerializeField] Image bg;
    [SerializeField] Material towerMat1;
    [SerializeField] Material towerMat2;
    [SerializeField] Material obtacleMat1;
    [SerializeField] Material obtacleMat2;
    public static ThemeController instance;

    void Awake()
    {
        instance = this;
    }

    public void ChooseThemeForLevel(int currentLevel)
    {
        // Picks by level modulo theme count: with 4 themes, level 6 uses themes[2]. An empty
        // list throws.
        selectedTheme = themes[currentLevel % themes.Count];

        towerMat1.color = selectedTheme.towerColor1;
        towerMat2.color = selectedTheme.towerColor2;
        obtacleMat1.color = selectedTheme.obstacleColor1;
        obtacleMat2.color = selectedTheme.obstacleColor2;
    }
    public void ChooseLevelBG(int currentLevel)
    {
        // Wraps by the number of backgrounds; with 3 sprites, level 7 uses bgs[1]. An empty list
        // throws.
        bg.sprite = bgs[currentLevel % bgs.Count];
    }
}
