using System.Collections.Generic;
using Services;
using UnityEngine;

/// <summary>
/// A product as the store is asked for it.
/// </summary>
[System.Serializable]
public class InAppProduct
{
    public string ProductID;
}

/// <summary>
/// A product as the store answers it.
/// </summary>
[System.Serializable]
public class StoreProduct
{
    public string price;
}

/// <summary>
/// In-app products: their store prices and purchases. A paid purchase is handed on to
/// GlobalVaribales.InAppSuccessEvent, which grants it by the product's slot below.
/// </summary>
public class InappPurchaseHandler : MonoBehaviour
{
    #region Initialize Instance
    public static InappPurchaseHandler Instance;

    void Awake()
    {
        Instance = this;
    }
    #endregion

    // The order is the one GlobalVaribales.InAppSuccessEvent reads.
    public InAppProduct[] InAppProducts = new InAppProduct[]
    {
        new InAppProduct() { ProductID = "com.example.dinosim.cash10000" },
        new InAppProduct() { ProductID = "com.example.dinosim.cash25000" },
        new InAppProduct() { ProductID = "com.example.dinosim.cash50000" },
        new InAppProduct() { ProductID = "com.example.dinosim.cash75000" },
        new InAppProduct() { ProductID = "com.example.dinosim.cash100000" },
        new InAppProduct() { ProductID = "com.example.dinosim.cash250000" },
        new InAppProduct() { ProductID = "com.example.dinosim.noads" },
        new InAppProduct() { ProductID = "com.example.dinosim.unlockalllevels" },
        new InAppProduct() { ProductID = "com.example.dinosim.unlockalldinos" },
        new InAppProduct() { ProductID = "com.example.dinosim.unlockall" },
        new InAppProduct() { ProductID = "com.example.dinosim.unlockall_discount" },
        new InAppProduct() { ProductID = "com.example.dinosim.dino2" },
        new InAppProduct() { ProductID = "com.example.dinosim.dino6" },
    };

    // Filled with the store's answer; empty until then.
    public Dictionary<string, StoreProduct> products = new Dictionary<string, StoreProduct>();

    void Start()
    {
        List<string> ids = new List<string>();
        for (int i = 0; i < InAppProducts.Length; i++)
        {
            ids.Add(InAppProducts[i].ProductID);
        }
        BillingStore.FetchProducts(ids, OnProductsFetched);
    }

    void OnProductsFetched(Dictionary<string, string> prices)
    {
        products.Clear();
        foreach (KeyValuePair<string, string> pair in prices)
        {
            products[pair.Key] = new StoreProduct() { price = pair.Value };
        }
    }

    public void PurchaseProduct(string productId)
    {
        BillingStore.Purchase(productId, OnPurchaseSuccess, OnPurchaseFailed);
    }

    void OnPurchaseSuccess(string productId)
    {
        GlobalVaribales.Instance.InAppSuccessEvent(productId);
    }

    void OnPurchaseFailed(string productId, string reason)
    {
        PluginManager.Instance.ShowToast("Purchase Failed: " + reason);
    }
}
