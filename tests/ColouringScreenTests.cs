/*
 * Drives the ColoringWorkflow scene and checks the palette carousel, the palette list, texture
 * unlocks and the no-ads layout, plus the ColorsList undo history directly. In these tests palette
 * 4 is locked until its PalleteButton_pal4 pref is set, by video or by setting the pref and
 * restarting. AssertPalette checks the three names together with the lock's three visible signs.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ColouringScreenTests : ScreenTest
{
    private static float Alpha(string path) => Get<CanvasGroup>(path).alpha;

    /// <summary>
    /// Names are previous, current and next joined by spaces; a locked current palette dims the
    /// panel to 0.5, stops its raycasts and shows the bottom locker.
    /// </summary>
    private static void AssertPalette(string names, bool locked)
    {
        Assert.Equal(names, Get<Text>("PrevName").text + " " + Get<Text>("CurrentName").text + " " + Get<Text>("NextName").text);
        Assert.Equal(locked ? 0.5f : 1.0f, Alpha("PalletePanel"));
        Assert.Equal(!locked, Get<CanvasGroup>("PalletePanel").blocksRaycasts);
        Assert.Equal(locked ? 1.0f : 0.0f, Alpha("BottomLocker"));
    }

    [Fact]
    public void PanelOpensOnSavedPaletteAndWrapsWithEveryFourthLocked()
    {
        Open("ColoringWorkflow", "CURRENT_PALLETE", "3");
        AssertPalette("Ocean Sunset Night", false);
        // Stepping from palette 3 to 4 lands on a locked one, and the next step to 5 is open
        // again.
        Tap("Palette OnNextPalleteButtonClick");
        AssertPalette("Sunset Night Pastel", true);
        Tap("Palette OnNextPalleteButtonClick");
        AssertPalette("Night Pastel Meadow", false);
        Tap("Palette OnPrevPalleteButtonClick");
        Assert.Equal((Color)new Color32(191, 37, 19, 255), Get<Image>("Cell5/0").color);
        // Setting the pref changes nothing on screen by itself; the restart reads it and shows
        // palette 4 unlocked.
        PlayerPrefs.SetInt("PalleteButton_pal4", 1);
        Program.Start(data, "ColoringWorkflow");
        AssertPalette("Sunset Night Pastel", false);
    }

    [Fact]
    public void ColourCellTapSetsActiveColourAndNoCellKeepsIt()
    {
        Open("ColoringWorkflow");
        Tap("toggle Cell5");
        Color cell5 = Get<Image>("Cell5/0").color;
        Assert.Equal(cell5, ColorusController.Instance.activeColor);
        // Turning the toggle off raises onValueChanged with false, yet the active colour must stay
        // the same.
        Get<Toggle>("Cell5").isOn = false;
        Assert.Equal(cell5, ColorusController.Instance.activeColor);
    }

    [Fact]
    public void PaletteListShowsPalettesAndUnlocksLockedOneByVideo()
    {
        Open("ColoringWorkflow");
        Assert.Equal("Night", Get<Text>("Entry4/Name").text);
        Assert.Equal((Color)new Color32(199, 24, 242, 255), Get<Image>("Entry4/Swatches/0").color);
        // Tapping a locked entry unlocks it by video but leaves the list open, while tapping an
        // open entry selects it and closes the list.
        Tap("Palette OnPalleteImageClick 4");
        Assert.Equal(1, Pref("PalleteButton_pal4"));
        Assert.Equal(0.0f, Alpha("Entry4/Lock"));
        Assert.True(Shown("PalleteList"));
        Tap("Palette OnPalleteImageClick 2");
        Assert.Equal("Ocean", Get<Text>("CurrentName").text);
        Assert.False(Shown("PalleteList"));
    }

    [Fact]
    public void BottomLockerUnlocksCurrentPaletteByVideo()
    {
        Open("ColoringWorkflow", "CURRENT_PALLETE", "4");
        Tap("Palette UnlockCurrentPallete");
        Assert.Equal(1, Pref("PalleteButton_pal4"));
        AssertPalette("Sunset Night Pastel", false);
    }

    [Fact]
    public void OldPaletteKeysMoveOncePerInstall()
    {
        Open("ColoringWorkflow", "PalleteButton15", "1");
        Assert.Equal(new[] { 1, -1 }, new[] { Pref("PalleteButton_pal15"), Pref("PalleteButton15") });
        PlayerPrefs.SetInt("PalleteButton16", 1);
        // A second start doesn't move PalleteButton16, so the old keys are moved once for these
        // prefs, not on every start.
        Program.Start(data, "ColoringWorkflow");
        Assert.Equal(-1, Pref("PalleteButton_pal16"));
    }

    [Fact]
    public void TexturesUnlockByKeyOrVideo()
    {
        Open("ColoringWorkflow", "TextureToggle3", "1");
        Assert.False(Shown("Texture3/Unlock"));
        // Texture 3 is already unlocked by its pref, so asking for its video must print nothing
        // containing "video".
        Tap("Textures ShowRewardedVideo 3");
        Assert.DoesNotContain("video", output.ToString());
        Assert.Equal(0.5f, Alpha("Texture2"));
        Tap("Textures ShowRewardedVideo 2");
        Assert.Equal(1, Pref("TextureToggle2"));
        Assert.Equal(1.0f, Alpha("Texture2"));
        Assert.False(Shown("Texture2/Unlock"));
    }

    [Fact]
    public void NoAdsMovesBottomPanelAndOpensEveryLock()
    {
        Store.boughtForTest.Add("no_ads");
        Open("ColoringWorkflow", "CURRENT_PALLETE", "4");
        Assert.Equal(-165.0f, Get<RectTransform>("BottomPanel").anchoredPosition.y);
        AssertPalette("Sunset Night Pastel", false);
        Assert.Equal(0.0f, Alpha("Entry4/Lock"));
        Assert.False(Shown("Texture0/Unlock"));
    }

    [Fact]
    public void ColorsListUndoesRedoesAndOverwritesAfterUndo()
    {
        // Traced from the expectations: after three moves the first undo returns layer 2, two
        // undos and a redo return layer 1, and a new move after an undo drops the undone moves,
        // leaving layers 0 and 7.
        var list = new ColorsList();
        for (int i = 0; i < 3; i++)
            list.AddMove(i, new Vector2(i, 2), Color.white);
        Assert.Equal("Layer 2, tapPos (2.00, 2.00), color RGBA(1.000, 1.000, 1.000, 1.000)", list.DecreaseCarretPos().ToString());
        list.DecreaseCarretPos();
        Assert.Equal(1, list.IncreaseCarretPos().layer);
        list.DecreaseCarretPos();
        list.AddMove(7, new Vector2(0, 0), Color.white);
        Assert.Equal(new[] { 0, 7 }, list.moves.ConvertAll(m => m.layer));
    }
}
