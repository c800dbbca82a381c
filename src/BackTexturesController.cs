/*
 * Greys out texture toggles until each one is unlocked, either by a saved PlayerPrefs flag
 * "TextureToggle" + index equal to 1 or by the no-ads purchase. The same key is the name passed to
 * the ads service when a rewarded video is offered for a locked toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackTexturesController : MonoBehaviour
{
	public CanvasGroup[] TextureToggles;
	/// <summary>
	/// Paired by index with TextureToggles, so it needs at least as many entries.
	/// </summary>
	public Button[] UnlockButtons;

	protected static BackTexturesController _instance;
	public static BackTexturesController Instance
	{
		get
		{
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;
		RefreshLockedItems();
	}

	public void RefreshLockedItems()
	{
		for (int i = 0; i < TextureToggles.Length; i++)
		{
			if(PlayerPrefs.GetInt("TextureToggle" + i, 0) == 1 || GameController.Instance.ads.isNoADSPurchased)
			{
				UnlockToggle(i);
			}
		}
	}

	private void UnlockToggle(int toggleID)
	{
		TextureToggles[toggleID].alpha = 1.0f;
		UnlockButtons[toggleID].gameObject.SetActive(false);
	}

	/// <summary>
	/// If the toggle is still locked and no rewarded video is loaded, the click does nothing.
	/// </summary>
	public void ShowRewardedVideo(int toggleID)
	{
		if(PlayerPrefs.GetInt("TextureToggle" + toggleID, 0) == 1 || GameController.Instance.ads.isNoADSPurchased)
		{
			UnlockToggle(toggleID);
		}
		else
		if (GameController.Instance.ads.isRewardedVideoLoaded())
		{
			GameController.Instance.ads.ShowRewardedVideo("TextureToggle" + toggleID, UnlockType.Texture);
		}
	}
}
