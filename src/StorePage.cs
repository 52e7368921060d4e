/*
 * Store page that buys products by index, shows prices for four bundle products and turns off
 * purchase buttons for what the saved game data already owns. Button state is checked on Awake and
 * again whenever GlobalVaribales.gamePurchaseUpdate fires while the page is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePage : MonoBehaviour
{

    public Text NoAdsText;
    public Text UnlockAllLevels;
    public Text UnlockAllDinos;
    public Text UnlockAllDinosAndLevels;
    public Button NoAdsButtom;
    public Button UnlockAllLevelsButton;
    public Button UnlockAllDinosButton;
    public Button UnllockAllLevelsAndDinosButton;
    public Button UnlockAllLevelsButtonInLevelSelection;
    public GameObject UnlockAllDinosButtonInMenu;

    private void Awake()
    {
        CheckButtonVisibility();
    }
    public void BuyProduct(int index)
    {
        if (PluginManager.Instance.isInternetAvailable && InappPurchaseHandler.Instance)
        {
            InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[index].ProductID);
        }
        else
        {
            PluginManager.Instance.ShowToast("Internet Not Available");
        }
    }

    void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so a disabled page neither
        // reacts to purchases nor leaves a handler behind.
        GlobalVaribales.gamePurchaseUpdate += CheckButtonVisibility;
    }

    public void UpdatePrices()
    {
        if (PluginManager.Instance.isInternetAvailable)
        {
            if (InappPurchaseHandler.Instance.products != null && InappPurchaseHandler.Instance.products.Count > 0)
            {
                // Each label reads a fixed catalog slot, 6 through 9, so reordering InAppProducts
                // changes which price each label shows.
                NoAdsText.text= InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[6].ProductID].price;
                UnlockAllLevels.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[7].ProductID].price;
                UnlockAllDinos.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[8].ProductID].price;
                UnlockAllDinosAndLevels.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[9].ProductID].price;
            }
        }
    }

    void OnDisable()
    {
        GlobalVaribales.gamePurchaseUpdate -= CheckButtonVisibility;
    }

    void CheckButtonVisibility()
    {
        // Buttons are only ever switched off here, never back on, and without a GameDataHandler
        // nothing changes.
        if(GameDataHandler.Instance)
        {
            if(GameDataHandler.Instance.GameData.NoadsPurchased)
            {
                NoAdsButtom.interactable=false;
            }
            // An UnlockedLevel of 22 or more disables both level buttons and asks MenuPageHandler
            // to recheck level unlocks.
            if(GameDataHandler.Instance.GameData.UnlockedLevel>=22)
            {
                UnlockAllLevelsButton.interactable=false;
                UnlockAllLevelsButtonInLevelSelection.interactable=false;
                MenuPageHandler.Instance.CheckForLevelUnlock();
            }
            if(GameDataHandler.Instance.CheckAllDinosUnlocked)
            {
                UnlockAllDinosButton.interactable=false;
                UnlockAllDinosButtonInMenu.SetActive(false);
            }
            
            // The combined button needs both conditions; for example, all dinos unlocked with
            // UnlockedLevel at 21 leaves it active.
            if(GameDataHandler.Instance.CheckAllDinosUnlocked && GameDataHandler.Instance.GameData.UnlockedLevel>=22)
            {
                UnllockAllLevelsAndDinosButton.interactable=false;
            }
        }
    }
}
