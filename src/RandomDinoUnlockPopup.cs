/*
 * Popup offering a special dinosaur purchase. It hides itself on Awake, shows the store price of
 * product 12 when enabled online with a loaded catalog, and buys that same product on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomDinoUnlockPopup : MonoBehaviour
{

    [SerializeField]
    private Text PriceText;
    private void Awake()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        if (PluginManager.Instance.isInternetAvailable)
        {
            if(InappPurchaseHandler.Instance.products!=null && InappPurchaseHandler.Instance.products.Count>0)
            {
                 PriceText.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[12].ProductID].price;
            }
        }
    }

    public void BuySpecialDinosaur()
    {
        InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[12].ProductID);
    }
}
