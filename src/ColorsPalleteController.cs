/*
 * Drives palette choice: loads every palette from the "Palletes" JSON text resource, shows the
 * current palette's colours in the cell toggles and its neighbours' names, and fills a scroll list
 * with all palettes. Palettes at indices 4, 8, 12 and so on stay locked until "PalleteButton_" +
 * name is 1 or no-ads is owned; a locked palette dims the cell panel and shows BottomLockerImage,
 * and a rewarded video can unlock it. Awake must run before Start, because RefreshLockedItems
 * relies on the scroll child count that Awake records. The chosen index persists under
 * "CURRENT_PALLETE".
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SunCubeStudio.Localization;

public class ColorsPalleteController : MonoBehaviour
{
    public RectTransform PalletePanel;
    public Text currentPalletName;
    public Text prevPalleteName;
    public Text nextPalleteName;
    public RectTransform PalletesScrollContent;

	public CanvasGroup BottomLockerImage;

    /// <summary>
    /// One toggle per child of PalletePanel; SetNewPallet writes palette colour i into cell i, so
    /// there must be at least as many cells as colours.
    /// </summary>
    private Toggle[] palleteCells;
    /// <summary>
    /// Counts scroll list entries, unlike palleteCount, which counts palettes in the JSON.
    /// </summary>
    private int palletesCount;

    protected static ColorsPalleteController _instance;

    private AllPalletes allPalletes;
    private int currentPallet;
    private int palleteCount;

	private int unlockedPalletesCount = 19;

    [Serializable]
    public class Pallete
    {
        public string palleteName;
        public Color32[] palleteColors = new Color32[23];
    }

    [Serializable]
    public class AllPalletes
    {
        public System.Collections.Generic.List<Pallete> palList = new System.Collections.Generic.List<Pallete>();
    }
    
    public static ColorsPalleteController Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        // The key defaults to 1, so the key migration runs once and is then switched off.
        if(PlayerPrefs.GetInt("ShouldRepairPalletes", 1) == 1)
        {
            RepairPrevUnlockedPalletes();
            PlayerPrefs.SetInt("ShouldRepairPalletes", 0);
        }
        palleteCells = new Toggle[PalletePanel.childCount];
        for (int i = 0; i < palleteCells.Length; i++)
            palleteCells[i] = PalletePanel.GetChild(i).GetComponent<Toggle>();
        _instance = this;
        palletesCount = PalletesScrollContent.childCount;
    }

    private void Start()
    {
        string tPallets = Resources.Load<TextAsset>("Palletes").text;
        allPalletes = JsonUtility.FromJson<AllPalletes>(tPallets);
        palleteCount = allPalletes.palList.Count;
        currentPallet = PlayerPrefs.GetInt("CURRENT_PALLETE", 0);
		RefreshLockedItems();
        SetNewPallet(currentPallet);
        OnPalleteCellClick();
        FillPalleteList();
    }

    /// <summary>
    /// Deactivating and reactivating each label re-runs the OnDisable and OnEnable callbacks of its
    /// components.
    /// </summary>
    public void SetCurrentPanel()
    {
        prevPalleteName.gameObject.SetActive(false);
        prevPalleteName.gameObject.SetActive(true);
        currentPalletName.gameObject.SetActive(false);
        currentPalletName.gameObject.SetActive(true);
        nextPalleteName.gameObject.SetActive(false);
        nextPalleteName.gameObject.SetActive(true);
    }

    public void SetNewPallet(int palletNum)
    {
        // Neighbour names wrap around: palette 0 shows the last palette as previous, and the last
        // palette shows palette 0 as next.
        if (palletNum > 0)
            prevPalleteName.text = LocalizationService.Instance.GetTextByKey(allPalletes.palList[palletNum - 1].palleteName);
        else
            prevPalleteName.text = LocalizationService.Instance.GetTextByKey(allPalletes.palList[palleteCount - 1].palleteName);
        currentPalletName.text = LocalizationService.Instance.GetTextByKey(allPalletes.palList[palletNum % palleteCount].palleteName);
        nextPalleteName.text = LocalizationService.Instance.GetTextByKey(allPalletes.palList[(palletNum + 1) % palleteCount].palleteName);
        for (int i = 0; i < allPalletes.palList[palletNum].palleteColors.Length; i++)
            palleteCells[i].GetComponentInChildren<Image>().color = allPalletes.palList[palletNum].palleteColors[i];
        // Only nonzero multiples of 4 can be locked; e.g. 3 and 0 pass the first tests, while 8
        // needs its saved key or no-ads.
        if (palletNum % 4 != 0 || palletNum == 0 || PlayerPrefs.GetInt("PalleteButton_" + allPalletes.palList[palletNum].palleteName, 0) == 1 || GameController.Instance.ads.isNoADSPurchased)
        {
            OnPalleteCellClick();
            PalletePanel.GetComponent<CanvasGroup>().alpha = 1.0f;
            PalletePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
			BottomLockerImage.alpha = 0.0f;
			BottomLockerImage.blocksRaycasts = false;
        }
        else
        {
            PalletePanel.GetComponent<CanvasGroup>().alpha = 0.5f;
            PalletePanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
            BottomLockerImage.alpha = 1.0f;
            BottomLockerImage.blocksRaycasts = true;
        }
        // Runs in both branches, so the active colour follows the selected cell even while the
        // panel is locked.
        OnPalleteCellClick();
        currentPallet = palletNum;
        PlayerPrefs.SetInt("CURRENT_PALLETE", palletNum);
    }

    public void OnNextPalleteButtonClick()
    {
        currentPallet = (currentPallet + 1) % palleteCount;
        SetNewPallet(currentPallet);
    }

    public void OnPrevPalleteButtonClick()
    {
        if (currentPallet > 0)
            currentPallet--;
        else
            currentPallet = palleteCount - 1;
        SetNewPallet(currentPallet);
    }

    /// <summary>
    /// Calls cc.SetCurrentInstrument with FloodFill before applying the colour.
    /// </summary>
    public void OnPalleteCellClick()
    {
        GameController.Instance.cc.SetCurrentInstrument(InstrumentsList.Instrument.FloodFill);
        Color newColor = GetActivePalleteColor();
        ColorusController.Instance.SetActiveColor(newColor);
    }

    /// <summary>
    /// Takes the colour of the first toggle that is on; if none is on, the current active colour
    /// stays.
    /// </summary>
    private Color GetActivePalleteColor()
    {
        for (int i = 0; i < palleteCells.Length; i++)
        {
            if (palleteCells[i].isOn)
                return palleteCells[i].GetComponentInChildren<Image>().color;
        }
        return ColorusController.Instance.activeColor;
    }

    /// <summary>
    /// Each scroll entry needs child 0 to hold the name Text and child 1 to hold one Image per
    /// swatch; entry i shows palette i, so palList needs at least as many palettes as there are
    /// entries.
    /// </summary>
    private void FillPalleteList()
    {
        for(int i = 0; i < PalletesScrollContent.childCount; i++)
        {
            PalletesScrollContent.GetChild(i).GetChild(0).GetComponent<Text>().text = LocalizationService.Instance.GetTextByKey(allPalletes.palList[i].palleteName);
            for(int j = 0; j < PalletesScrollContent.GetChild(i).GetChild(1).childCount; j++)
            {
                PalletesScrollContent.GetChild(i).GetChild(1).GetChild(j).GetComponent<Image>().color = allPalletes.palList[i].palleteColors[j];
            }
        }
    }

    public void OnPalleteImageClick(int palleteID)
    {
        // Same lock rule as SetNewPallet; an unlocked choice also closes the list through the
        // PalleteListUIScript three parents above the scroll content.
        if (palleteID % 4 != 0 || palleteID == 0 || PlayerPrefs.GetInt("PalleteButton_" + allPalletes.palList[palleteID].palleteName, 0) == 1 || GameController.Instance.ads.isNoADSPurchased)
        {
            SetNewPallet(palleteID);
            PalletesScrollContent.parent.parent.parent.GetComponent<PalleteListUIScript>().DisactivatePalleteList();
        }
		else
		if (GameController.Instance.ads.isRewardedVideoLoaded())
		{
			GameController.Instance.ads.ShowRewardedVideo("PalleteButton_" + allPalletes.palList[palleteID].palleteName, UnlockType.Palette);
		}
    }

	/// <summary>
	/// Moves flags stored as "PalleteButton" + i, for i from 15 to 18, to "PalleteButton_pal" + i,
	/// touching only keys that exist.
	/// </summary>
	private void RepairPrevUnlockedPalletes()
	{
		for(int i = 15; i <= 18; i ++)
		{
			if (PlayerPrefs.HasKey("PalleteButton" + i))
			{
				PlayerPrefs.DeleteKey("PalleteButton" + i);
				PlayerPrefs.SetInt("PalleteButton_pal" + i, 1);
			}
		}
	}

	public void UnlockCurrentPallete()
	{
		if(GameController.Instance.ads.isRewardedVideoLoaded())
		{
			GameController.Instance.ads.ShowRewardedVideo("PalleteButton_" + allPalletes.palList[currentPallet].palleteName, UnlockType.Palette);
		}
	}

	public void RefreshLockedItems()
	{
		// Steps through the lockable indices 4, 8, 12 and so on, below the scroll entry count.
		for(int i = 4; i < palletesCount; i += 4)
		{
			if(PlayerPrefs.GetInt("PalleteButton_" + allPalletes.palList[i].palleteName, 0) == 1 || GameController.Instance.ads.isNoADSPurchased)
			{
				UnlockPallete(i);
			}
		}
	}

	/// <summary>
	/// Clears the lock look of scroll entry palleteID, whose child 2 is its lock overlay, and also
	/// unlocks the cell panel and hides BottomLockerImage, whatever the current palette is.
	/// </summary>
	public void UnlockPallete(int palleteID)
	{
		Transform tmp = PalletesScrollContent.GetChild(palleteID);
		tmp.GetComponent<CanvasGroup>().alpha = 1.0f;
		tmp.GetChild(2).GetComponent<CanvasGroup>().alpha = 0.0f;
		PalletePanel.GetComponent<CanvasGroup>().alpha = 1.0f;
		PalletePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		BottomLockerImage.alpha = 0.0f;
		BottomLockerImage.blocksRaycasts = false;
		OnPalleteCellClick();
	}
}
