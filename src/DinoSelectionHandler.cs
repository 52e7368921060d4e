/*
 * Drives the dinosaur selection screen, where the player steps through nine dinosaurs. The saved
 * unlock flags decide which buttons show, and the board texts and camera target follow the current
 * pick. CheckDinosAvailability is the central refresh: navigation, coin purchases, share success
 * and the unlock countdown all change state and then call it. Dino 2's countdown reads a deadline
 * string seeded in Awake, runs down in Update and unlocks that dino at zero. Update also eases the
 * camera toward the selected dino every frame, and Start may schedule a discount popup two seconds
 * after load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class DinoSelectionHandler : MonoBehaviour
{
    // Dino Selection Scene Properties
    public static DinoSelectionHandler Instance;
    [SerializeField] private PageAnimation ShopPage;
    [SerializeField] private Transform CameraTransform;
    /// <summary>
    /// One viewpoint per dino, indexed by dino number minus one, so it needs at least nine entries.
    /// </summary>
    [SerializeField] private Transform[] DinoCamPositions;
    /// <summary>
    /// Chosen in SetDetailsOnBoard and read by Update every frame; Start's CheckDinosAvailability
    /// call sets it before the first Update.
    /// </summary>
    private Transform CurrentDino;

    [Header("Dino Selection Propeties")]
    [SerializeField]
    private GameObject SelectButton, BuyButton,
        SingleDinoUnlockButton, VenomDinoUnlockButton,
        ShareButton, WatchVideoButton;
    [SerializeField]
    private Text
        SingleDinoUnlockPriceText, VenomDinoUnlockPriceText;
    [SerializeField]
    private GameObject TimerButtonPatch;
    [SerializeField]
    private Text TimerText, WatchVedioText, DinoCostText, DinoNameText, AttackText, LifeText, SpeedText, DinoDetails, CashText;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private DinosaurDetailsObject dinosaurDetailsHolder;

    [Header("Dinosaur Discount Popup")]
    [SerializeField] private Text OldPrice;
    [SerializeField] private Text NewPrice;
    [SerializeField] private PageAnimation DiscountPage;
    [SerializeField] private Text DiscountDescription;

    /// <summary>
    /// One-based dino number that NextDino and PrevDino keep between 1 and 9; every array access
    /// subtracts one.
    /// </summary>
    int SelectedDinoNumber = 1;

    /// <summary>
    /// Turned on only when dino 2 is shown while locked; Update then counts targetTimevalue down.
    /// </summary>
    bool startTimer;
    DateTime lasttime;
    TimeSpan timeSpan;
    /// <summary>
    /// Seconds left until dino 2's deadline, recomputed from the saved deadline each time dino 2 is
    /// shown.
    /// </summary>
    float targetTimevalue;

    private void Awake()
    {
        Instance = this;
        // Must run before Start's first refresh, because the dino 2 branch parses the saved
        // deadline string.
        SetDefaultTimerValues();
    }
    private void OnDestroy()
    {
        Instance = null;
    }
    void Start()
    {
        SelectedDinoNumber = GlobalVaribales.Instance.LastSelectedDino;
        CheckDinosAvailability();
        GlobalVaribales.UpdateCash();
        // The discount popup is only considered when online, when the server flags a discount, and
        // while some dino is still locked.
        if (PluginManager.Instance.isInternetAvailable &&
            ServerDataHandler.Instance.CommonData.Discount.isAvailable &&
            !GameDataHandler.Instance.CheckAllDinosUnlocked)
            Invoke(nameof(CheckAndOpenDiscountPopup), 2f);
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so the static event stops calling this handler
        // once the screen is disabled.
        GlobalVaribales.cashUpdate += CoinsTextUpdate;
    }
    private void OnDisable()
    {
        GlobalVaribales.cashUpdate -= CoinsTextUpdate;
    }

    void CoinsTextUpdate()
    {
        if (CashText)
            CashText.text = GlobalVaribales.Instance.GetCoins.ToString();
    }

    void DisableAllButtons()
    {
        SelectButton.SetActive(false);
        BuyButton.SetActive(false);
        ShareButton.SetActive(false);
        WatchVideoButton.SetActive(false);
        SingleDinoUnlockButton.SetActive(false);
        VenomDinoUnlockButton.SetActive(false);

    }

    void SetDefaultTimerValues()
    {
        // An empty saved string means no deadline exists yet, so one is created once; later loads
        // reuse the stored value. For example, a value of 2 sets the deadline two hours ahead.
        if (GameDataHandler.Instance.GameData.TimerVehicleUnlock == string.Empty)
        {

            lasttime = DateTime.Now;
            lasttime = lasttime.AddHours(ServerDataHandler.Instance.BaseData.Vehicle2UnlockTime);
            // Written with ToString and read back with DateTime.Parse, both using the current
            // culture's date format.
            GameDataHandler.Instance.GameData.TimerVehicleUnlock = lasttime.ToString();

        }
    }

    public void CheckDinosAvailability()
    {
        // Everything starts hidden so that each branch only turns on what applies to it.
        DisableAllButtons();

        // A flag of 1 means unlocked; any other value is treated as locked.
        if (GameDataHandler.Instance.GameData.DinoUnlockSystem[SelectedDinoNumber - 1] != 1)
        {
            switch (SelectedDinoNumber)
            {
                // Dino 2 is unlocked by sharing, by an in-app purchase or by waiting out the
                // timer; it has no coin buy button.
                case 2:

                    ShareButton.SetActive(true);
                    SingleDinoUnlockButton.SetActive(true);
                    // The price label is filled only once the store product list is loaded;
                    // otherwise it keeps its previous text.
                    if (PluginManager.Instance.isInternetAvailable)
                        if (InappPurchaseHandler.Instance.products != null)
                            if (InappPurchaseHandler.Instance.products.Count > 0)
                                SingleDinoUnlockPriceText.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[11].ProductID].price;

                    lasttime = DateTime.Parse(GameDataHandler.Instance.GameData.TimerVehicleUnlock);

                    // Example: a deadline two hours ahead gives 7200 seconds. A deadline already
                    // past gives a negative value, and the next Update unlocks dino 2.
                    TimeSpan t = lasttime - DateTime.Now;
                    targetTimevalue = (float)t.TotalSeconds;//Distance to Target time in sec 
                    startTimer = true;

                    break;
                // Dino 6 offers both an in-app purchase and a coin purchase, so the buy button
                // takes a different position than the default -142.
                case 6:
                    VenomDinoUnlockButton.SetActive(true);
                    if (PluginManager.Instance.isInternetAvailable)
                        if (InappPurchaseHandler.Instance.products != null)
                            if (InappPurchaseHandler.Instance.products.Count > 0)
                                VenomDinoUnlockPriceText.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[12].ProductID].price;

                    BuyButton.SetActive(true);
                    BuyButton.transform.localPosition = new Vector3(0f, -61f, 0f);
                    break;
                // The other locked dinos are coin-only; clearing startTimer stops the countdown
                // after leaving dino 2.
                default:
                    BuyButton.SetActive(true);
                    BuyButton.transform.localPosition = new Vector3(0f, -142f, 0f);
                    startTimer = false;
                    break;
            }
        }
        else
        {
            SelectButton.SetActive(true);
            startTimer = false;
        }
        // Runs for locked and unlocked dinos alike, so the board always matches the current
        // number.
        SetDetailsOnBoard();
    }

    /// <summary>
    /// Setting up the Details the Board.
    /// </summary>
    private void SetDetailsOnBoard()
    {
        DinoCostText.text = GlobalVaribales.Instance.DinoPrices[SelectedDinoNumber - 1].ToString();
        DinoNameText.text = dinosaurDetailsHolder.dinosaurDetails[SelectedDinoNumber - 1].DinoName;
        AttackText.text = dinosaurDetailsHolder.dinosaurDetails[SelectedDinoNumber - 1].AttackValue.ToString();
        LifeText.text = dinosaurDetailsHolder.dinosaurDetails[SelectedDinoNumber - 1].LifeSpanValue.ToString();
        SpeedText.text = dinosaurDetailsHolder.dinosaurDetails[SelectedDinoNumber - 1].SpeedValue.ToString();
        DinoDetails.text = dinosaurDetailsHolder.dinosaurDetails[SelectedDinoNumber - 1].DinoDetails.ToString();
        CurrentDino = DinoCamPositions[SelectedDinoNumber - 1];

        // Index 4 is dino 5 and index 6 is dino 7.
        if (GameDataHandler.Instance.GameData.DinoUnlockSystem[4] == 1)
        {
            // These reports run on every refresh while the flag stays set, so progress is sent
            // again at each navigation.
            GooglePlayGamesHandler.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_5TH_DINO", 100);
        }
        if (GameDataHandler.Instance.GameData.DinoUnlockSystem[6] == 1)
        {
            GooglePlayGamesHandler.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_7TH_DINO", 100);
        }

        if (GameDataHandler.Instance.CheckAllDinosUnlocked)
        {
            GooglePlayGamesHandler.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_ALL_DINOS", 100);
        }
    }


    public void SelectDino()
    {
        // LastSelectedDino is the value Start reads to reopen on this dino next time.
        GlobalVaribales.Instance.SelectedDino = SelectedDinoNumber;
        GlobalVaribales.Instance.LastSelectedDino = SelectedDinoNumber;
       
        // The game scene is reached through the loading scene, which reads NextSceneToLoad.
        GlobalVaribales.NextSceneToLoad = GlobalVaribales.Instance.ReturnGamePlayScene;
        SceneManager.LoadScene(SceneNames.Loading);
    }
    public void Buy()
    {
        // Coins must at least equal the price: 500 coins for a price of 500 succeeds, while 499
        // opens the shop.
        if (GlobalVaribales.Instance.GetCoins >= GlobalVaribales.Instance.DinoPrices[SelectedDinoNumber - 1])
        {

            GlobalVaribales.Instance.DeductCash(GlobalVaribales.Instance.DinoPrices[SelectedDinoNumber - 1]);
            // The flag is set after the deduction, and the refresh then replaces Buy with Select.
            GameDataHandler.Instance.GameData.DinoUnlockSystem[SelectedDinoNumber - 1] = 1;
            CheckDinosAvailability();
        }
        else
        {
            // Without enough coins, the shop page opens with refreshed prices.
            ShopPage.Open(false);
            ShopPage.GetComponent<ShopPage>().UpdatePrices();
        }
    }
    public void FShareClick()
    {
        FacebookHandler_CaltaVo.Instance.Login(FacebookHandler_CaltaVo.SignIn.SHARETOUNLOCK);
    }

    /// <summary>
    /// Unlocks whichever dino is selected, which is dino 2 whenever the share button is visible.
    /// </summary>
    public void ShareSuccess()
    {
        GooglePlayGamesHandler.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_SHARE", 100);
        GameDataHandler.Instance.GameData.DinoUnlockSystem[SelectedDinoNumber - 1] = 1;
        CheckDinosAvailability();
    }

    public void NextDino()
    {
        // Navigation stops at 9, and the arrays indexed by number minus one need that many
        // entries.
        if (SelectedDinoNumber < 9)
        {
            SelectedDinoNumber++;
            CheckDinosAvailability();
            PlaySwooshSound();
        }
    }

    public void PrevDino()
    {
        if (SelectedDinoNumber > 1)
        {
            SelectedDinoNumber--;
            CheckDinosAvailability();
            PlaySwooshSound();
        }
    }

    public void FreeCash()
    {
        PluginManager.Instance.ShowRewardedVideoAd(0, RewardType_CaltaVo.FreeCash);
    }

    public void GoToHome()
    {
        GlobalVaribales.Instance.OpenLevelSelection = true;
        GlobalVaribales.NextSceneToLoad = SceneNames.Menu;
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneNames.Loading);
    }

    void PlaySwooshSound()
    {
        // A random pitch between 0.75 and 1.25 keeps repeated swooshes from sounding identical.
        audioSource.pitch = UnityEngine.Random.Range(0.75f, 1.25f);
        audioSource.Play();
    }

    private void Update()
    {
        if (startTimer)
        {
            // Counts down by frame time; at 60 fps each frame removes about 0.0167 seconds.
            targetTimevalue -= Time.deltaTime;
            if (targetTimevalue <= 0.0f)
            {
                // Index 1 is dino 2; the refresh then shows Select and clears startTimer.
                GameDataHandler.Instance.GameData.DinoUnlockSystem[1] = 1;
                CheckDinosAvailability();
            }
            // Only the Hours, Minutes and Seconds parts are shown: 5025 seconds appears as
            // 01:23:45.
            timeSpan = TimeSpan.FromSeconds(targetTimevalue);
            TimerText.text = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }

        // Each frame covers a Time.deltaTime*2 share of the remaining gap, about 3.3% at 60 fps,
        // so the camera eases in and slows near the target.
        CameraTransform.position = Vector3.Lerp(CameraTransform.position, CurrentDino.position, Time.deltaTime * 2f);
        CameraTransform.rotation = Quaternion.Slerp(CameraTransform.rotation, CurrentDino.rotation, Time.deltaTime * 2f);
    }

    private void CheckAndOpenDiscountPopup()
    {
        // Counter cycle: at 0 the popup opens and the counter resets to 2, otherwise it only
        // decrements, so the popup opens on every third call.
        if (GlobalVaribales.Instance.DiscountCount == 0)
        {
            DiscountPage.Open(false);
            GlobalVaribales.Instance.DiscountCount = 2;
        }
        else
        {
            GlobalVaribales.Instance.DiscountCount--;
        }

        // Prices are filled even on calls that do not open the popup.
        if (PluginManager.Instance.isInternetAvailable)
        {
            DiscountDescription.text = ServerDataHandler.Instance.CommonData.Discount.DisCountText;
            // Entries 9 and 10 supply the old and new prices, and BuyDiscount purchases entry 10.
            OldPrice.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[9].ProductID].price;
            NewPrice.text = InappPurchaseHandler.Instance.products[InappPurchaseHandler.Instance.InAppProducts[10].ProductID].price;

        }
    }

    /// <summary>
    /// Only starts the store purchase of entry 11, the product priced on dino 2's unlock button; no
    /// unlock flag is set here.
    /// </summary>
    public void Buy2ndDino()
    {
        if (PluginManager.Instance.isInternetAvailable)
        {
            InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[11].ProductID);
        }
        else
        {
            PluginManager.Instance.ShowToast("No Internet");
        }
    }

    /// <summary>
    /// Starts the store purchase of entry 12, the product priced on dino 6's unlock button.
    /// </summary>
    public void Buy6thDino()
    {
        if (PluginManager.Instance.isInternetAvailable)
        {
            InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[12].ProductID);
        }
        else
        {
            PluginManager.Instance.ShowToast("No Internet");
        }
    }
    public void BuyDiscount()
    {
        if (PluginManager.Instance.isInternetAvailable)
        {
            InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[10].ProductID);
        }
        else
        {
            PluginManager.Instance.ShowToast("No Internet");
        }
    }

    /// <summary>
    /// Sends the named event only when online and when the analytics handler exists.
    /// </summary>
    public void CustomFabricEvent(string eventName)
    {
        if (PluginManager.Instance.isInternetAvailable)
            if (AnalyticsHandler_CaltaVo.Instance)
                AnalyticsHandler_CaltaVo.Instance.TrackCustomEvent(eventName);
    }
}
