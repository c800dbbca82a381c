/*
 * Moves its panel down 165 units at startup when no-ads is owned.
 */
using UnityEngine;

public class BottomPanelsPlacementController : MonoBehaviour
{
	private void Awake()
	{
		if (GameController.Instance.ads.isNoADSPurchased)
		{
			GetComponent<RectTransform>().anchoredPosition -= new Vector2(0.0f, 165.0f);
		}
	}
}
