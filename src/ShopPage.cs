/*
 * Shop page that fills its price labels from the store catalog and forwards purchases and a
 * rewarded-video request to the purchase and plugin managers.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopPage : MonoBehaviour
{
    public Text[] PriceTexts;
    public void UpdatePrices()
    {
        if (PluginManager.Instance.isInternetAvailable)
        {
            if (InappPurchaseHandler.Instance.products != null && InappPurchaseHandler.Instance.products.Count > 0)
            {
                // Label i shows product i, so the labels must follow the order of InAppProducts.
                for (int i = 0; i < PriceTexts.Length; i++)
                {
                    PriceTexts[i].text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[i].ProductID].price;
                }
            }
        }
    }

    public void BuyProduct(int index)
    {
        InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[index].ProductID);
    }

    public void WatchVideofor1000()
    {
        PluginManager.Instance.ShowRewardedVideoAd(0, RewardType_CaltaVo.ShopPack);
    }
}
