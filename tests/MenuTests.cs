/*
 * Runs the main menu. New Game types the disclaimer, then fades the music and loads Chapter 1.
 * Credits return to the menu by themselves or on Escape. The resolution tests check three things:
 * a chosen mode is applied and saved under current_screen_width and current_screen_height, it is
 * reapplied when another Game starts the menu, and an unknown saved size falls back to the largest
 * listed mode.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void NewGameTypesTheDisclaimerFadesTheMusicAndLoadsChapter1()
    {
        game.Start("Menu");
        Text disclaimer = Find<Disclaimer>().disclaimerText;
        Do("click Play", "wait 3.5", "key Space", "wait 0.8");
        Assert.Contains("is an interactive short story.", disclaimer.text);
        // After 0.8 more seconds the first sentence is typed, but the later "It is not" sentence
        // is not yet.
        Assert.DoesNotContain("It is not", disclaimer.text);
        Until(() => disclaimer.text.Contains("We hope you enjoy it."), 10f);
        Do("wait 2.9");
        Assert.False(Find<MenuController>().music.isPlaying);
        Until(() => Scene == "Chapter 1", 3f);
    }

    [Fact]
    public void CreditsReturnToTheMenuByThemselvesOrAtOnceOnEscape()
    {
        game.Start("Menu");
        Do("click Credits", "wait 5", "show");
        Assert.Contains("text Logo Text: Thing-in-Itself", Output);
        Do("key Escape", "wait 4.1");
        Assert.False(Find<Credits>().panel.gameObject.activeSelf);
        Do("click Credits", "wait 30");
        Assert.False(Find<Credits>().panel.gameObject.activeSelf);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void SettingsListTheModesInRangeAndApplyOnlyAfterAChange()
    {
        game.Start("Menu");
        Do("click Settings", "wait 5", "show");
        // Only modes with a width of at least 1280 and a height of at most 1152 are listed, and
        // Apply stays disabled until the choice changes.
        Assert.Contains("dropdown Resolutions List: 1280 x 720 (16:9) | 1280 x 768 (5:3) | 1280 x 800 (16:10) | 1280 x 960 (4:3) | 1280 x 1024 (5:4) | 1366 x 768 (16:9) | 1600 x 900 (16:9) | 1680 x 1050 (16:10) | *1920 x 1080 (16:9)", Output);
        Assert.Contains("button Apply: Apply (not interactable)", Output);
        // Index 2 counts from zero, so it picks 1280 x 800 from the list above.
        Do("choose \"Resolutions List\" 2", "click Apply");
        Assert.Equal((1280, 800), (Screen.width, Screen.height));
        Assert.False(Find<Settings>().apply.interactable);
        Do("click \"Main Menu\"", "wait 6");
        Assert.False(Find<Settings>().mainPanel.gameObject.activeSelf);

        // A second Game with discarded output starts the menu again, and the saved size is read
        // back and applied.
        new Game(System.IO.TextWriter.Null).Start("Menu");
        Assert.Equal((1280, 800), (Screen.width, Screen.height));
        Assert.Equal((1280, 800), (PlayerPrefs.GetInt("current_screen_width"), PlayerPrefs.GetInt("current_screen_height")));
    }

    [Fact]
    public void AnUnknownSavedResolutionFallsBackToTheLargestMode()
    {
        // 1920 x 1200 is not among the listed modes, so the menu applies 1920 x 1080, the largest
        // one.
        PlayerPrefs.SetInt("current_screen_width", 1920);
        PlayerPrefs.SetInt("current_screen_height", 1200);
        game.Start("Menu");
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        Assert.DoesNotContain(Find<Resolutions>().goodResolutions, r => r.width < 1280 || r.height > 1152);
    }
}
