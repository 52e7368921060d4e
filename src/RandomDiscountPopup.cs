/*
 * Popup that shows one of three discount offers and starts their purchases. Open hides every offer
 * panel and shows the one at the given index. For indices 0 to 2, it also fills that panel's price
 * text from the store product at InAppProducts 6, 7 or 8. The three Buy methods buy those same
 * products when the internet is available and the purchase handler exists; otherwise they show a
 * toast.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomDiscountPopup : MonoBehaviour
{
    [SerializeField]
    private GameObject[] Inapps;
    // No Ads, Unlock All Levels, Unlock All Dinos
    [SerializeField]
    private Text[] PriceTexts;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Open(int currentIndex)
    {
        CheckForInapps(currentIndex);
    }

    private void CheckForInapps(int currentInapp)
    {
        for (int i = 0; i < Inapps.Length; i++)    //Reset the items
        {
            Inapps[i].SetActive(false);
        }
        Inapps[currentInapp].SetActive(true);

        Debug.Log("CurrentInapp : " + currentInapp);
        // Any other index shows its panel but sets no price. Prices here are read from the catalog
        // without the internet or catalog checks that the Buy methods make.
        switch (currentInapp)
        {
            case 0:	// No Ads
                PriceTexts[0].text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[6].ProductID].price;
                break;

            case 1:   // Unlock Levels
                PriceTexts[1].text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[7].ProductID].price;
                break;

            case 2:  // Unlock Dinos
                PriceTexts[2].text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[8].ProductID].price;
                break;
        }
    }

    public void BuyNoAds()
    {
        if (PluginManager.Instance.isInternetAvailable && InappPurchaseHandler.Instance)
        {
            InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[6].ProductID);
        }
        else
        {
            PluginManager.Instance.ShowToast("Internet Not Available");
        }
    }

    public void BuyUnlockAllLevels()
    {
        if (PluginManager.Instance.isInternetAvailable && InappPurchaseHandler.Instance)
        {
            InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[7].ProductID);
        }
        else
        {
            PluginManager.Instance.ShowToast("Internet Not Available");
        }
    }

    public void BuyUnlockAllDinos()
    {
        if (PluginManager.Instance.isInternetAvailable && InappPurchaseHandler.Instance)
        {
            InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[8].ProductID);
        }
        else
        {
            PluginManager.Instance.ShowToast("Internet Not Available");
        }
    }
}
