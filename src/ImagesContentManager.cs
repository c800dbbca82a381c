/*
 * Builds the image grid for the collection saved under "CURRENT_COLLECTION": finds the
 * collection's SVG asset bundle, creates one ImageClickListener tile per asset in ContentStorage,
 * and may add one ad tile. The blocked-image list of the collection's first book is kept for the
 * tiles to check, and the bundle is unloaded when the component is disabled.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SVGImporter;
using System;

public class ImagesContentManager : MonoBehaviour
{
    public ImageClickListener imagePrefab;
    public AdsImage adsPrefab;
    public Transform ContentStorage;
    public Text CollectionName;

    protected static ImagesContentManager _instance;

    public int currentCollection
    {
        get;
        protected set;
    }
    public int currentImage
    {
        get;
        protected set;
    }
    public static ImagesContentManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private AssetBundle assetBundle;

    public bool unloadAll = false;

    public int[] blockedImages;

    private void Awake()
    {
        _instance = this;
        currentCollection = PlayerPrefs.GetInt("CURRENT_COLLECTION", 0);
        CollectionName.text = PlayerPrefs.GetString("CURRENT_COLLECTION_NAME");
        var collectionData = System.Array.Find(GameController.Instance.cbs.collectionsArray, c1 => c1.collectionID == currentCollection);
        blockedImages = collectionData.booksArray[0].blockedImages;
        SetNewImages(currentCollection);
    }

    public void SetNewImages(int collection)
    {
        // The bundle comes from GameController if it already holds one, otherwise from streaming
        // assets at "<collection>/default", otherwise from persistent data at
        // "collections/<collection>/default"; if none loads, no tiles are made.
        if(GameController.Instance.currentCollectionAsset != null)
        {
            assetBundle = GameController.Instance.currentCollectionAsset;
        }
        else
        {
            assetBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, collection + "/default"));
            if(assetBundle == null)
            {
                assetBundle = AssetBundle.LoadFromFile(Path.Combine(Application.persistentDataPath, "collections/" + collection + "/default"));
                if(assetBundle == null)
                    return;
            }
        }
        SVGAsset[] assets = assetBundle.LoadAllAssets<SVGAsset>();
        var collectionData = System.Array.Find(GameController.Instance.cbs.collectionsArray, c1 => c1.collectionID == collection);
        var book = collectionData.booksArray[0];
        int[] imagesOrder = book.imagesOrder;
        // imagesOrder maps each grid position to an asset index and image ID, so it needs at least
        // assets.Length entries, each below assets.Length.
        for (int i = 0; i < assets.Length; i++)
        {
            ImageClickListener newImage = Instantiate(imagePrefab, ContentStorage, false);
            newImage.imageID = imagesOrder[i];
            newImage.transform.GetChild(1).GetComponent<SVGRenderer>().vectorGraphics = assets[imagesOrder[i]];
            // Scales both axes by 443.8028 over the canvas width, so every picture ends up the
            // same width; e.g. a width of 800 gives about 0.555.
            newImage.transform.GetChild(1).localScale = new Vector2(443.8028f / assets[imagesOrder[i]].canvasRectangle.width, 443.8028f / assets[imagesOrder[i]].canvasRectangle.width);
        }

        this.currentCollection = collection;
        // An odd picture count in a non-premium collection gets an ad tile, so 9 pictures become
        // 10 tiles; the ad goes to slot 4 for even collection IDs and slot 5 for odd ones.
        if (assets.Length % 2 != 0 && collectionData.collectionType != 1)
        {
            AdsImage adsImage = Instantiate(adsPrefab, ContentStorage, false);
            adsImage.transform.SetSiblingIndex(this.currentCollection % 2 == 0 ? 4 : 5);
        }
    }

    private void OnDisable()
    {
        // unloadAll decides whether assets loaded from the bundle are destroyed too; a bundle
        // taken from GameController is unloaded here as well.
        if (assetBundle != null)
            assetBundle.Unload(unloadAll);
    }

    public void UnlockImage(int imageID)
    {
        for (int i = 0; i < ContentStorage.childCount; i++)
        {
            // The ad tile among them has no ImageClickListener.
            if(ContentStorage.GetChild(i).GetComponent<ImageClickListener>() != null && ContentStorage.GetChild(i).GetComponent<ImageClickListener>().imageID == imageID)
            {
                ContentStorage.GetChild(i).GetComponent<ImageClickListener>().UnlockImage();
            }
        }
    }
}
