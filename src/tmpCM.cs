/*
 * Fills pre-built slots in ContentStorage with SVG assets from Resources "Vector/<collection>" for
 * the collection saved under "CURRENT_COLLECTION", activating each slot it fills.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class tmpCM : MonoBehaviour
{
    public Transform ContentStorage;
    public Text CollectionName;

    protected static tmpCM _instance;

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
    public static tmpCM Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        currentCollection = PlayerPrefs.GetInt("CURRENT_COLLECTION", 0);
        CollectionName.text = PlayerPrefs.GetString("CURRENT_COLLECTION_NAME");
        SetNewImages(currentCollection);
    }

    public void SetCurrentImage(int imgN)
    {
        currentImage = imgN;
    }

    public void SetNewImages(int collection)
    { 
        SVGImporter.SVGAsset[] assets = Resources.LoadAll<SVGImporter.SVGAsset>("Vector/" + collection);

        for (int i = 0; i < assets.Length; i++)
        {
            // Slot i must exist, so ContentStorage needs at least as many children as there are
            // assets; the renderer sits at child 0 of the slot's child 0.
            ContentStorage.GetChild(i).gameObject.SetActive(true);
            Transform tmp = ContentStorage.GetChild(i).GetChild(0);
            tmp.GetChild(0).GetComponent<SVGImporter.SVGRenderer>().vectorGraphics = assets[i];
        }

        this.currentCollection = collection;
    }

    public void RefreshContentStatus()
    {
    }

    public class ImageData
    {
        public byte[] ImageBytes;
        /// <summary>
        /// Copies the bytes one by one into a new array, so later changes to the caller's array do
        /// not show here.
        /// </summary>
        public ImageData(byte[] _bytes)
        {
            ImageBytes = new byte[_bytes.Length];
            for (int i = 0; i < ImageBytes.Length; i++)
            {
                ImageBytes[i] = _bytes[i];
            }
        }
    }
}
