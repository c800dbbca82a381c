using UnityEngine;

/// <summary>
/// The app's state that every screen reads, kept across scenes.
/// </summary>
public class GameController : MonoBehaviour
{
    public AdsController ads;
    public ColorusController cc;
    public CollectionsBooks cbs;
    public Purchaser purchaser;
    // Stays null until something holds a bundle; ImagesContentManager then reuses it.
    public AssetBundle currentCollectionAsset;

    protected static GameController _instance;

    public static GameController Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
        cbs = JsonUtility.FromJson<CollectionsBooks>(Resources.Load<TextAsset>("Collections").text);
        ads = new AdsController();
        purchaser = new Purchaser();
        cc = GetComponent<ColorusController>();
    }
}
