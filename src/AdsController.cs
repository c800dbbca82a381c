/*
 * Wraps AdNetwork and Store. A watched rewarded video writes a PlayerPrefs flag of 1 under its key
 * and then refreshes the screen its UnlockType names. Interstitials are skipped once the no_ads
 * product has a receipt.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// A rewarded video watched to the end unlocks its item.
/// </summary>
public class AdsController
{
    private const string noADSProduct = "no_ads";

    public bool isNoADSPurchased
    {
        get
        {
            return Store.HasReceipt(noADSProduct);
        }
    }

    public bool isRewardedVideoLoaded()
    {
        return AdNetwork.IsRewardedVideoLoaded();
    }

    // Image keys end with the picture's id, e.g. "Collection0Image_2".
    public void ShowRewardedVideo(string key, UnlockType type)
    {
        AdNetwork.ShowRewardedVideo(key, () =>
        {
            PlayerPrefs.SetInt(key, 1);
            if (type == UnlockType.Texture)
                BackTexturesController.Instance.RefreshLockedItems();
            else if (type == UnlockType.Palette)
                ColorsPalleteController.Instance.RefreshLockedItems();
            else
                ImagesContentManager.Instance.UnlockImage(int.Parse(key.Substring(key.LastIndexOf('_') + 1)));
        });
    }

    public void ShowInterstitial()
    {
        if (!isNoADSPurchased)
            AdNetwork.ShowInterstitial();
    }
}
