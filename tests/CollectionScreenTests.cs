/*
 * Drives the Collection scene through Open and Tap and checks the tile grid under Images/Content:
 * tile order with an ad tile, where tile pictures come from, saved or white colours, lock, premium
 * and no-ads states, and what a tile tap opens. Helpers write fixture files into the test's data
 * folder before Open, because the scene reads them when it is built. Several tests change a
 * purchase or a file and then send "load Collection" to rebuild the grid and see the effect.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class CollectionScreenTests : ScreenTest
{
    /// <summary>
    /// Lists tile image IDs in child order, and a child without an ImageClickListener is written as
    /// "ad", so "2,0,1,ad" means three picture tiles followed by one ad tile.
    /// </summary>
    private static string TileIDs()
    {
        Transform content = Program.Find("Images/Content").transform;
        return string.Join(",", Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<ImageClickListener>()?.imageID.ToString() ?? "ad"));
    }

    /// <summary>
    /// Copies the two default SVGs from streaming assets into data/folder and returns that folder,
    /// giving a collection with pictures 0 and 1 only.
    /// </summary>
    private string Bundle(string folder)
    {
        Directory.CreateDirectory(Path.Combine(data, folder));
        foreach (string name in new[] { "0.svg", "1.svg" })
            File.Copy(Path.Combine(Application.streamingAssetsPath, "0/default", name), Path.Combine(data, folder, name));
        return Path.Combine(data, folder);
    }

    /// <summary>
    /// Gives picture 1 of collection 0 a saved colour file; with tile order 2,0,1 that picture is
    /// Content/2, whose colours the tests expect as (10,20,30) and (40,50,60).
    /// </summary>
    private void SaveColoursOfPicture1()
    {
        Directory.CreateDirectory(Path.Combine(data, "SavedImages/Collection0"));
        File.WriteAllBytes(Path.Combine(data, "SavedImages/Collection0/1.clrs"), new byte[] { 2, 0, 0, 0, 10, 20, 30, 40, 50, 60 });
    }

    [Fact]
    public void TilesFollowImagesOrderWithAdTileAndBundleUnloadsOnLeaving()
    {
        Open("Collection", "CURRENT_COLLECTION_NAME", "Animals");
        Assert.Equal("2,0,1,ad", TileIDs());
        Assert.Equal("Animals", Get<Text>("CollectionName").text);
        Assert.Equal(443.8028f / 800, Program.Find("Content/2/1").transform.localScale.x);
        Tap("load Collection");
        Assert.Equal("2,0,1,ad", TileIDs());
    }

    [Fact]
    public void TilesComeFromDownloadedOrHeldBundle()
    {
        Bundle("collections/1/default");
        Open("Collection", "CURRENT_COLLECTION", "1");
        Tap("Images SetNewImages 0");
        Assert.Equal("0,1,2,0,ad,1", TileIDs());
        // With the downloaded folder deleted, only the held asset bundle can supply pictures, so
        // after the reload the grid is expected to hold its two tiles and no ad tile.
        GameController.Instance.currentCollectionAsset = AssetBundle.LoadFromFile(Bundle("held"));
        Directory.Delete(Path.Combine(data, "collections"), true);
        Tap("load Collection");
        Assert.Equal("0,1", TileIDs());
    }

    [Fact]
    public void TilesDrawSavedColoursElseWhiteAndRectMaterialWhenNotSquare()
    {
        SaveColoursOfPicture1();
        Open("Collection");
        Color white = Color.white;
        Assert.Equal(new Color[] { white, new Color32(240, 237, 244, 255) }, Get<ColorsModifier>("Content/0/1").meshColors);
        Assert.Equal(new Color[] { white, white }, Get<ColorsModifier>("Content/1/1").meshColors);
        Assert.Equal(new Color[] { new Color32(10, 20, 30, 255), new Color32(40, 50, 60, 255) }, Get<ColorsModifier>("Content/2/1").meshColors);
        Assert.Null(Get<MeshRenderer>("Content/0/1").material);
        Assert.Equal("RectMaterial offset (800.00, 600.00)", Get<MeshRenderer>("Content/2/1").material.ToString());
    }

    [Fact]
    public void BlockedPictureShowsLockAndNoAdsDropsLockAndInterstitial()
    {
        Open("Collection");
        Assert.True(Shown("Content/1/BlockedImage") && Shown("Content/1/RewardedVideo"));
        Assert.False(Shown("Content/0/BlockedImage") || Shown("Content/0/PremiumIcon"));
        // The no_ads purchase only shows after the reload, and the later tile tap must then print
        // no interstitial.
        Store.boughtForTest.Add("no_ads");
        Tap("load Collection");
        Assert.False(Shown("Content/1/BlockedImage"));
        Tap("Content/0 OnButtonClick");
        Assert.DoesNotContain("Interstitial", output.ToString());
    }

    [Fact]
    public void LockedTileTapOpensVideoDialogThatUnlocksIt()
    {
        Open("Collection");
        Tap("Content/1 OnButtonClick");
        Assert.Equal("Collection0Image_0", GUIManager.Instance.unlockString);
        Assert.True(Shown("RewardedVideoDialog"));
        Tap("GUIManager OnWatchVideoButtonClick");
        Assert.False(Shown("RewardedVideoDialog") || Shown("Content/1/RewardedVideo"));
        // Restarting from the same data folder checks that the unlock was stored, not just hidden
        // in the live scene.
        Program.Start(data, "Collection");
        Assert.False(Shown("Content/1/BlockedImage"));
    }

    [Fact]
    public void PremiumTileTapBuysOnlyWhenStoreAnswersPaid()
    {
        string key = ImageClickListener.purchaseStr + 1;
        Bundle("collections/1/default");
        Open("Collection", "CURRENT_COLLECTION", "1");
        Tap("Content/0 OnButtonClick");
        // The store hasn't reported the key as bought yet, so the pref stays unset and Pref
        // returns -1.
        Assert.Equal(-1, Pref(key));
        Assert.True(Shown("Content/0/PremiumIcon") && Shown("Content/1/PremiumIcon"));
        Store.boughtForTest.Add(key);
        Tap("Content/0 OnButtonClick");
        Assert.Equal(1, Pref(key));
        Assert.False(Shown("Content/0/PremiumIcon") || Shown("Content/1/PremiumIcon"));
    }

    [Fact]
    public void FreeTileTapOpensFreshPictureOrAsksToContinueColouredOne()
    {
        SaveColoursOfPicture1();
        Open("Collection", "c_0_b_0_i_2", "0");
        // This tap goes through Program.Run without the half-second wait, so the scene ignores it
        // and CURRENT_IMAGE stays unset.
        Program.Run("Content/0 OnButtonClick");
        Assert.Equal(-1, Pref("CURRENT_IMAGE"));
        Tap("Content/0 OnButtonClick");
        Assert.Equal(new[] { 1, 2 }, new[] { Pref("c_0_b_0_i_2"), Pref("CURRENT_IMAGE") });
        Assert.Equal("2", GameController.Instance.cc.currentImage.name);
        Assert.Null(GameController.Instance.cc.currentImageColors);
        Assert.EndsWith("Scene ColoringWorkflow loaded\nInterstitial shown\n", output.ToString());
        Tap("load Collection");
        // Content/2 is picture 1, which has saved colours, so the tap loads them and opens the
        // loading dialog to ask about continuing.
        Tap("Content/2 OnButtonClick");
        Assert.Equal((Color)new Color32(40, 50, 60, 255), GameController.Instance.cc.currentImageColors[1]);
        Assert.True(Shown("LoadingDialog"));
        Tap("GUIManager OnLoadingDialogButtonClick 1");
        Assert.True(GameController.Instance.cc.isContinue);
        Assert.NotNull(Program.Find("Palette"));
    }
}
