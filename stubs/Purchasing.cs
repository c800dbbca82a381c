// Stand-in for the app store's billing (UnityEngine.Purchasing): it owns nothing and answers every
// purchase unpaid. Only a test's own call may mark a product bought, in boughtForTest.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public static class Store
{
    public static readonly HashSet<string> boughtForTest = new HashSet<string>();

    public static bool HasReceipt(string productID) => boughtForTest.Contains(productID);

    public static bool Purchase(string productID)
    {
        bool paid = HasReceipt(productID);
        Console.WriteLine("Store: purchase of " + productID + (paid ? " paid" : " answered unpaid"));
        return paid;
    }
}
