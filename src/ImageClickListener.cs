/*
 * One tile of the collection grid: Start reads the tile's flags from PlayerPrefs and the
 * collection data, marks premium and locked tiles, then draws the picture, using saved colours if
 * a save file exists. A click opens the rewarded-video unlock dialog, starts a purchase of the
 * collection, or passes the picture and its colours to cc.SetNewImageProperties and moves on to
 * colouring. UnlockImage is the path back after a video, and RemovePremiumIcons is the callback
 * after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
using SVGImporter;
using UnityEngine.Purchasing;

public class ImageClickListener : MonoBehaviour
{
    public Material RectMaterial;

    bool alreadyColored = false;

    public int imageID;

    public GameObject NewIcon;

    public GameObject RewardedVideo;

    bool IsNewImage = false;

    bool IsLockedImage = false;

    bool IsPremiumCollection = false;

    bool WasPurchased = false;

    public GameObject BlockedImage;

    public GameObject PremiumIcon;

    /// <summary>
    /// Save file for this image: the persistent data path, then
    /// SavedImages/Collection&lt;collection&gt;/&lt;imageID&gt;.clrs.
    /// </summary>
    string path;

    public const string purchaseStr = "com.belmeto.coloring.adult.collection";

    private Color[] meshColors;

    private int collectionID;

    private void Start()
    {
        path = Application.persistentDataPath + "/SavedImages/Collection" + ImagesContentManager.Instance.currentCollection + "/" + imageID + ".clrs";
        // The key defaults to 1, so IsNewImage is true only when 0 has been stored; OnButtonClick
        // writes 1 back.
        IsNewImage = PlayerPrefs.GetInt("c_" + ImagesContentManager.Instance.currentCollection + "_b_0_i_" + imageID, 1) == 0;
        var currentCollection = Array.Find(GameController.Instance.cbs.collectionsArray, c1 => c1.collectionID == ImagesContentManager.Instance.currentCollection);
        collectionID = currentCollection.collectionID;
        IsPremiumCollection = currentCollection.collectionType == 1;
        // The purchase flag key is purchaseStr followed by the collection ID; OnButtonClick reads
        // it again, so a purchase made after Start counts.
        WasPurchased = PlayerPrefs.GetInt(purchaseStr + collectionID, 0) == 1;
        if (IsPremiumCollection && !WasPurchased)
        {
            PremiumIcon.SetActive(true);
        }
        for (int i = 0; i < ImagesContentManager.Instance.blockedImages.Length; i++)
        {
            // A tile is locked when its ID is in blockedImages, its unlock key is still 0 and
            // no-ads is not owned; that same key is the one handed to GUIManager on click.
            if (imageID == ImagesContentManager.Instance.blockedImages[i] && PlayerPrefs.GetInt("Collection" + ImagesContentManager.Instance.currentCollection + "Image_" + imageID, 0) == 0 && !GameController.Instance.ads.isNoADSPurchased)
            {
                IsLockedImage = true;
                BlockedImage.SetActive(true);
                RewardedVideo.SetActive(true);
            }
        }
        StartLoading();
    }

    public void StartLoading()
    {
        DrawImage();
    }

    public void OnButtonClick()
    {
        // Clicks in the first half second after the scene loads are ignored.
        if (Time.timeSinceLevelLoad > 0.5f)
        {
            if (IsNewImage)
            {
                NewIcon.SetActive(false);
                PlayerPrefs.SetInt("c_" + ImagesContentManager.Instance.currentCollection + "_b_0_i_" + imageID, 1);
            }
            if (IsLockedImage)
            {
                GUIManager.Instance.unlockString = "Collection" + ImagesContentManager.Instance.currentCollection + "Image_" + imageID;
                GUIManager.Instance.SetRewardedVideoDialog(true);
            }
            else
            {
                WasPurchased = PlayerPrefs.GetInt(purchaseStr + collectionID, 0) == 1;
                if (IsPremiumCollection && !WasPurchased)
                {
                    GameController.Instance.purchaser.BuyCollectionByID(ImagesContentManager.Instance.currentCollection, RemovePremiumIcons);
                }
                else
                {
                    GameController.Instance.cc.isCollectionMenuVisited = true;
                    PlayerPrefs.SetInt("CURRENT_IMAGE", imageID);
                    // A saved picture is passed with its colours and opens the loading dialog; a
                    // fresh one goes with null colours, isContinue false, loads "ColoringWorkflow"
                    // directly and shows an interstitial.
                    if (alreadyColored)
                    {
                        GameController.Instance.cc.SetNewImageProperties(gameObject.transform.GetChild(1).GetComponent<SVGRenderer>().vectorGraphics, meshColors);
                        GUIManager.Instance.SetLoadingDialogPanel(true);
                    }
                    else
                    {
                        GameController.Instance.cc.SetNewImageProperties(gameObject.transform.GetChild(1).GetComponent<SVGRenderer>().vectorGraphics, null);
                        GameController.Instance.cc.isContinue = false;
                        MyLoadingSceneManager.LoadScene("ColoringWorkflow");
                        GameController.Instance.ads.ShowInterstitial();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the premium icon on every tile in ContentStorage, because the purchase flag is kept
    /// per collection.
    /// </summary>
    private void RemovePremiumIcons()
    {
        for (int i = 0; i < ImagesContentManager.Instance.ContentStorage.childCount; i++)
        {
            ImagesContentManager.Instance.ContentStorage.GetChild(i).GetComponent<ImageClickListener>().PremiumIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Called after a rewarded video; redraws the picture and hides the lock and the video badge.
    /// </summary>
    public void UnlockImage()
    {
        IsLockedImage = false;
        DrawImage();
        RewardedVideo.SetActive(false);
        BlockedImage.SetActive(false);
    }

    private void DrawImage()
    {
        SVGAsset vectorGraphics = gameObject.transform.GetChild(1).GetComponent<SVGRenderer>().vectorGraphics;
        meshColors = new Color[vectorGraphics.layers.Length];
        if (File.Exists(path))
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                // Save layout: a 4-byte integer that is skipped, then R, G and B bytes for each
                // layer in layer order, with alpha forced to 255; e.g. 12 layers read 4 + 36
                // bytes.
                reader.ReadInt32();
                for (int i = 0; i < meshColors.Length; i++)
                {
                    byte r = reader.ReadByte();
                    byte g = reader.ReadByte();
                    byte b = reader.ReadByte();
                    meshColors[i] = new Color32(r, g, b, 255);
                }
            }
            alreadyColored = true;
        }
        else
        {
            for (int i = 0; i < meshColors.Length; i++) meshColors[i] = Color.white;
            // With no save, every layer is white, except that the last layer gets a fixed colour
            // when its first shape's depth is above 0.
            if (vectorGraphics.layers[vectorGraphics.layers.Length - 1].shapes[0].depth > 0.0f) meshColors[vectorGraphics.layers.Length - 1] = new Color32(240, 237, 244, 255);
        }
        // The colours go to the ColorsModifier on the SVG child, which is enabled before the
        // renderer is updated.
        gameObject.transform.GetChild(1).GetComponent<ColorsModifier>().meshColors = meshColors;
        gameObject.transform.GetChild(1).GetComponent<ColorsModifier>().enabled = true;
        gameObject.transform.GetChild(1).GetComponent<SVGRenderer>().UpdateRenderer();
        // Non-square canvases get RectMaterial, with the canvas width and height passed in as
        // mainTextureOffset; e.g. 800 by 600 gives |0.75 − 1| = 0.25, which is past the 0.01
        // tolerance.
        if (Mathf.Abs(vectorGraphics.canvasRectangle.height / vectorGraphics.canvasRectangle.width - 1.0f) >= 0.01)
        {
            MeshRenderer backgroundRenderer = gameObject.transform.GetChild(1).GetComponent<MeshRenderer>();
            backgroundRenderer.material = RectMaterial;
            backgroundRenderer.material.mainTextureOffset = new Vector2(vectorGraphics.canvasRectangle.width, vectorGraphics.canvasRectangle.height);
        }
    }
}
