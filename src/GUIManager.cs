/*
 * Awake publishes the latest instance as Instance, and the dialog methods switch the objects
 * Scenes assigns. The video button passes unlockString to AdsController as an image unlock, where
 * the text after its last underscore is parsed as the image id, then hides its dialog. The loading
 * button stores the continue choice in the shared ColorusController before loading
 * ColoringWorkflow.
 */
using UnityEngine;

/// <summary>
/// The collection screen's rewarded video and loading (continue or start again) dialogs.
/// </summary>
public class GUIManager : MonoBehaviour
{
    public GameObject RewardedVideoDialog;
    public GameObject LoadingDialogPanel;
    public string unlockString;

    protected static GUIManager _instance;

    public static GUIManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void SetRewardedVideoDialog(bool isVisible)
    {
        RewardedVideoDialog.SetActive(isVisible);
    }

    public void SetLoadingDialogPanel(bool isVisible)
    {
        LoadingDialogPanel.SetActive(isVisible);
    }

    public void OnWatchVideoButtonClick()
    {
        GameController.Instance.ads.ShowRewardedVideo(unlockString, UnlockType.Image);
        SetRewardedVideoDialog(false);
    }

    public void OnLoadingDialogButtonClick(bool isContinue)
    {
        GameController.Instance.cc.isContinue = isContinue;
        SetLoadingDialogPanel(false);
        MyLoadingSceneManager.LoadScene("ColoringWorkflow");
    }
}
