using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// A bought collection is stored under its product id, the key ImageClickListener reads.
/// </summary>
public class Purchaser
{
    public void BuyCollectionByID(int collectionID, Action onPurchased)
    {
        string productID = ImageClickListener.purchaseStr + collectionID;
        if (Store.Purchase(productID))
        {
            PlayerPrefs.SetInt(productID, 1);
            onPurchased();
        }
    }
}
