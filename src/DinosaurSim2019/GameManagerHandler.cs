/*
 * Runs one gameplay scene. On Start it spawns the selected dinosaur from Dinos, wires it to the
 * camera, gun and level loader, and from then on routes UI button presses to the player and drives
 * the end-of-level flows. A level ends either in completion, where the first online finish detours
 * through the free-cash page before the complete page, or in failure, which may first pass through
 * the resume page where cash or a rewarded video revives the player. Play state lives in
 * pauseGame, isGameStarted and isGameFinished, combined in CanGamePlayResume, and the on-screen
 * cash follows the static cashUpdate event while the component is enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DinosaurSim2019
{
    public class GameManagerHandler : MonoBehaviour
    {

        public enum ShootType
        {
            AutoShoot,
            Manual
        }

        /// <summary>
        /// Holds each offer index 0, 1 and 2 seven times, so a uniform pick from its 21 slots in
        /// CheckForInAppPopup gives each offer the same chance.
        /// </summary>
        private int[] randomNumber = new int[] { 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2, 0, 1, 2 };

        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so code elsewhere that tests the instance, such
        /// as InAppSuccessEvent, sees null once this scene object is gone.
        /// </summary>
        public static GameManagerHandler Instance;

        /// <summary>
        /// Indexed by SelectedDino minus one, so SelectedDino 1 spawns element 0; the array needs
        /// at least as many entries as the highest selectable dino number.
        /// </summary>
        public GameObject[] Dinos;

        public ShootType shootType = ShootType.Manual;

        public PlayerController CurrentPlayer;

        [HideInInspector]
        public bool pauseGame;
        [HideInInspector]
        public bool isGameStarted, isGameFinished;
        /// <summary>
        /// True only while a level is running: started, not yet finished, and not halted by Pause
        /// or the resume page.
        /// </summary>
        public bool CanGamePlayResume => (!pauseGame && isGameStarted && !isGameFinished);

        // Cameras
        public AlternateCamera handyCam;

        public UIHandler _UIHandler;

        // Controller Buttons
        [Header("Player Control Buttons")]
        public GameObject CrashButton;
        public GameObject EatButton, ThrowButton, WeaponTarget;
        public GameObject JoyStick;
        public GameObject PauseButton;
        public Button ShootButton;

        // Bar For Player Energy
        public Image HealthBar;

        [SerializeField]
        private Image SoundImage;

        [SerializeField]
        private Sprite SoundOnImage, SoundOffImage;

        [SerializeField]
        private Text RateText, ShareText;

        private void Awake()
        {
            Instance = this;

            // Applies the stored sound preference to the global AudioListener and the toggle icon
            // as the scene starts; it reads GameDataHandler.Instance, so that object must already
            // exist.
            InitialSoundCheck();

        }


        private void OnDestroy()
        {
            Instance = null;
        }

        private void OnEnable()
        {
            // The event is static, so the handler subscribes only while enabled and unsubscribes
            // in OnDisable; without that, cash changes after a scene change would still call into
            // this destroyed component.
            GlobalVaribales.cashUpdate += CoinsTextUpdate;
        }
        private void OnDisable()
        {
            GlobalVaribales.cashUpdate -= CoinsTextUpdate;
        }

        private void CoinsTextUpdate()
        {
            // CashText is optional; without it the refresh is skipped.
            if (CashText)
            {
                CashText.text = GlobalVaribales.Instance.GetCoins.ToString();
            }
        }
        // Use this for initialization
        void Start()
        {
            // Intantiate player and pass properties to other classes like Camera and controls

            ActivatePlayerDino();
            DeactivateButtons();

            // Each attempt starts with its revive offer open.
            GlobalVaribales.Instance.ResumeShowdOnce = false;

            PluginManager.Instance.RequestInterstitial(0);

            // Shows the current balance once at start, since cashUpdate fires only on later
            // changes.
            CoinsTextUpdate();
        }

        private void DeactivateButtons()
        {
            // To deactivate buttons while showing help in between the game....
            CrashButton.SetActive(false);
            ThrowButton.SetActive(false);
            EatButton.SetActive(false);

            // While the tutorial is still pending (HelpValue 0), the pause button is hidden too,
            // if one is assigned.
            if (GlobalVaribales.Instance.IsHelpAvailable)
            {
                if (PauseButton)
                {
                    PauseButton.SetActive(false);
                }
            }
        }

        // Activating Selected Player Dinosaur
        public void ActivatePlayerDino()
        {
            // Instantiate runs the new dinosaur's Awake at once, so GunController.Instance checked
            // below already refers to this player's gun if it has one. SelectedDino is one-based:
            // 3 spawns Dinos[2].
            GameObject player = Instantiate(Dinos[GlobalVaribales.Instance.SelectedDino - 1]);
            CameraControlHandler.Instance.target = player.transform;
            CameraControlHandler.Instance._playerController = player.GetComponent<PlayerController>();

            if (GunController.Instance)
            {
                GunController.Instance._cameraController = CameraControlHandler.Instance;
            }
            // Every input handler and CheckShootType read CurrentPlayer, so it has to be set here
            // before any button can be used.
            CurrentPlayer = player.GetComponent<PlayerController>();
            CurrentPlayer.gameManager = this;
            // AlternateCamera init
            handyCam.Target = CurrentPlayer._ObjectCrash.transform;
            if (CurrentPlayer.WithGun)
            {
                WeaponTarget.SetActive(true);
            }
            else
            {
                WeaponTarget.SetActive(false);
            }

            // Load Selected Level
            LevelManagerHandler.instance.ActivateLevel(GlobalVaribales.Instance.LevelPrefabIndex);


            // Shoot Button
            CheckShootType();
        }

        // Functions Called On Player Controll....
        public void Eat()
        {
            // Ignored while an eat action is already running, so repeated taps don't restart it;
            // Crash and Throw below follow the same rule with their own flags.
            if (CurrentPlayer.DinoEating)
                return;

            // To Call Level One Help....
            if (GlobalVaribales.Instance.IsHelpAvailable && GlobalVaribales.HelpCount == 5)
            {
                // At tutorial step 5 this restores normal time speed and moves the step to 6, so
                // it happens only once per tutorial.
                Time.timeScale = 1;
                GlobalVaribales.HelpCount = 6;
            }

            CurrentPlayer.Eat();
        }

        public void Crash()
        {
            if (CurrentPlayer.DinoCrashing)
                return;

            CurrentPlayer.Crush();
        }

        public void Throw()
        {
            if (CurrentPlayer.DinoThrowing)
                return;

            CurrentPlayer.ThrowObject();
        }

        public void ShootButtonClick()
        {
            if (CameraControlHandler.Instance)
            {
                // A tap fires only when shootType is Manual and the player carries a gun;
                // otherwise it does nothing.
                if (shootType == ShootType.Manual)
                {
                    if (CurrentPlayer.WithGun)
                    {
                        CameraControlHandler.Instance.ManualShootButton();
                    }
                }
            }
        }

        private void CheckShootType()
        {
            // In both modes an unarmed dinosaur hides the shoot button; for an armed one the
            // button keeps whatever state the scene gave it.
            switch (shootType)
            {
                case ShootType.AutoShoot:
                    if (!CurrentPlayer.WithGun)
                    {
                        ShootButton.gameObject.SetActive(false);
                    }
                    break;
                case ShootType.Manual:
                    if (!CurrentPlayer.WithGun)
                    {
                        ShootButton.gameObject.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }

        // Completed
        public void ShowLevelComplete()
        {
            _UIHandler.GamePlayCanvas(false);
            // Marking the level finished turns CanGamePlayResume false for the rest of the scene;
            // nothing in this class clears it.
            isGameFinished = true;

            // The first completion in this scene with internet detours to the free-cash page;
            // closing that page calls back here and, with freeCashPageShown now true, takes the
            // complete branch. Offline, the complete page is shown straight away.
            if (!freeCashPageShown && PluginManager.Instance.isInternetAvailable)
            {
                freeCashPageShown = true;

                ShowFreeCashPage();
            }
            else
            {
                _UIHandler.LevelCompletePage(true);
                LevelComplete.Instance.OnLevelComplete();
                SoundManager.Instance.PlayLevelCompleteSound();
                PluginManager.Instance.ShowLevelCompletedInterstitialAd();
            }

        }

        [SerializeField]
        public Text CashText;

        /// <summary>
        /// Shown by the free-cash, resume and fail pages so the balance stays visible.
        /// </summary>
        public GameObject CoinsPanal;

        [SerializeField]
        private Transform ReviveContentPopup;

        [SerializeField]
        private Transform FreeCashContentPopup;

        /// <summary>
        /// Never reset, so the free cash page appears at most once per scene load.
        /// </summary>
        private bool freeCashPageShown;

        public void ShowFreeCashPage()
        {
            _UIHandler.GamePlayCanvas(false);
            _UIHandler.BeforeLevelComplete(true);
            // Refreshes the claim button's state each time the page opens.
            _UIHandler.BeforeLevelCompleteCanvas.GetComponent<FreeCashpage>().CheckClaimButtonAvailablity();
            CoinsPanal.SetActive(true);
            if (ServerDataHandler.Instance.BaseData.isBannerAdAvailable)
            {
                AdmobHandler_CaltaVo.Instance.ShowBannerView();
                FreeCashContentPopup.transform.localPosition = new Vector3(-245, 0, ReviveContentPopup.transform.position.z);
            }
        }

        public void CloseFreeCashPage()
        {
            _UIHandler.BeforeLevelComplete(false);
            if (ServerDataHandler.Instance.BaseData.isBannerAdAvailable)
                AdmobHandler_CaltaVo.Instance.HideBannerView();

            // Re-entering ShowLevelComplete now reaches the complete page because
            // freeCashPageShown was set when this page opened.
            ShowLevelComplete();
        }

        public void BuyProduct(int index)
        {
            // Buying needs internet and a live purchase handler; index selects an entry in
            // InAppProducts whose ProductID is passed on. If either is missing a toast appears
            // instead.
            if (PluginManager.Instance.isInternetAvailable && InappPurchaseHandler.Instance)
            {
                InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[index].ProductID);
            }
            else
            {
                PluginManager.Instance.ShowToast("Internet Not Available");
            }
        }


        // Level Fail
        public void ShowLevelFail()
        {
            _UIHandler.GamePlayCanvas(false);
            _UIHandler.LevelFailPage(true);
            isGameFinished = true;
            // Stops the level timer while the fail page is shown.
            LevelTimeManager.Instance.StartTimer = false;

            // The resume offer can still be open when failure arrives, so it is closed here;
            // CloseResumePage also reaches this method after hiding it.
            if (_UIHandler.ResumePageCanvas.IsActive)
            {
                _UIHandler.ResumePageCanvas.Close();
            }

            SoundManager.Instance.PlayLevelFailSound();
            PluginManager.Instance.ShowLevelFailedInterstitialAd();

            // Cleared so the next attempt can offer the revive again.
            GlobalVaribales.Instance.ResumeShowdOnce = false;

            CoinsPanal.SetActive(true);

            // 22 is the level UnlockAllLevels writes, so once the player has reached it the
            // unlock-all button is hidden.
            if (UnlockAllLevelsButton && GameDataHandler.Instance.GameData.UnlockedLevel >= 22)
            {
                UnlockAllLevelsButton.SetActive(false);
            }

            // Fails are counted only when online with store products loaded. Every third counted
            // fail resets the count and, if no-ads, all levels or all dinos is still unowned and
            // the tutorial is done, schedules a random discount after 2.5 s. The other counted
            // fails schedule the sixth-dino offer when slot 5 is still locked and the server flag
            // allows it. Example: counts 1 and 2 may open the dino offer, count 3 the discount,
            // then counting restarts at 1.
            if (PluginManager.Instance.isInternetAvailable && InappPurchaseHandler.Instance.products != null && InappPurchaseHandler.Instance.products.Count > 0)
            {
                GlobalVaribales.Instance.LevelFailCount++;
                Debug.Log("Level Fail Count  :: "+ GlobalVaribales.Instance.LevelFailCount);
                
                if (GlobalVaribales.Instance.LevelFailCount == 3)
                {
                    GlobalVaribales.Instance.LevelFailCount = 0;
                    if (!GameDataHandler.Instance.GameData.NoadsPurchased || GameDataHandler.Instance.GameData.UnlockedLevel < 22 || !GameDataHandler.Instance.CheckAllDinosUnlocked)
                    {
                        if (!GlobalVaribales.Instance.IsHelpAvailable)
                        {


                            // Invoke finds the method by its string name, so renaming
                            // CheckForInAppPopup or OpenRandomUnlockPopup silently stops the
                            // popup.
                            Invoke("CheckForInAppPopup", 2.5f);
                        }
                        Debug.Log("Open Random InApp");
                    }
                }
                else
                {
                    if (GameDataHandler.Instance.GameData.DinoUnlockSystem[5] != 1 && ServerDataHandler.Instance.BaseData.sixthdinopopup)
                    {
                        Invoke("OpenRandomUnlockPopup", 2.5f);
                    }
                }
            }
        }

        public RandomDiscountPopup RandomDiscountPopup;

        public RandomDinoUnlockPopup RandomDinoUnlockPopup;

        void OpenRandomUnlockPopup()
        {
            RandomDinoUnlockPopup.gameObject.SetActive(true);
        }

        void CheckForInAppPopup()
        {
            while (true)
            {
                // Picks an offer at random and picks again if the player already owns it: 0 is no
                // ads, 1 all levels, 2 all dinos. The caller schedules this only when at least one
                // of the three was unowned, which lets the loop find one.
                int offerIndex = randomNumber[UnityEngine.Random.Range(0, randomNumber.Length)];

                switch (offerIndex)
                {
                    case 0:
                        if (GameDataHandler.Instance.GameData.NoadsPurchased)
                        {
                            continue;
                        }
                        else
                        {
                            RandomDiscountPopup.Open(0);
                        }
                        break;
                    case 1:
                        if (GameDataHandler.Instance.GameData.UnlockedLevel >= 22)
                        {
                            continue;
                        }
                        else
                        {
                            RandomDiscountPopup.Open(1);
                        }
                        break;
                    case 2:
                        if (GameDataHandler.Instance.CheckAllDinosUnlocked)
                        {
                            continue;
                        }
                        else
                        {
                            RandomDiscountPopup.Open(2);
                        }
                        break;
                    default:
                        break;
                }
                break;
            }
            // The popup object is activated only after the loop has called Open with the chosen
            // offer.
            RandomDiscountPopup.gameObject.SetActive(true);
        }
        // Tutorial Complete
        public void ShowTutorialComplete()
        {
            _UIHandler.GamePlayCanvas(false);
            _UIHandler.TutorialComplete(true);
            // Finishing the tutorial on level 2 marks help as done (HelpValue 1, which turns
            // IsHelpAvailable false) and unlocks levels up to 3.
            if (GlobalVaribales.Instance.SelectedLevel == 2 && GlobalVaribales.Instance.IsHelpAvailable)
            {
                GameDataHandler.Instance.GameData.HelpValue = 1;
                GameDataHandler.Instance.GameData.UnlockedLevel = 3;
            }

            GooglePlayGamesHandler.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID", 100.0f);

            SoundManager.Instance.PlayLevelCompleteSound();
            PluginManager.Instance.ShowLevelCompletedInterstitialAd();
        }

        #region Game Play Resume Feature
        // Game Play Resume
        public void ShowResumePage()
        {
            // Offers the revive without touching Time.timeScale: setting pauseGame makes
            // CanGamePlayResume false, and the level timer is stopped instead.
            if (ServerDataHandler.Instance.BaseData.isBannerAdAvailable)
            {
                AdmobHandler_CaltaVo.Instance.ShowBannerView();
                ReviveContentPopup.transform.localPosition = new Vector3(-245, 0, ReviveContentPopup.transform.position.z);
            }
            CoinsPanal.SetActive(true);
            _UIHandler.GamePlayCanvas(false);
            _UIHandler.ResumePage(true);
            pauseGame = true;
            LevelTimeManager.Instance.StartTimer = false;
        }


        public void WatchVideoToResume()
        {
            PluginManager.Instance.ShowRewardedVideoAd(0, RewardType_CaltaVo.Resume);
        }

        public void ResumeWithCash()
        {
            // A revive costs 500 coins; DeductCash has no balance check of its own, so this check
            // keeps the balance from going below zero. DeductCash also fires cashUpdate, which
            // refreshes CashText.
            if (GlobalVaribales.Instance.GetCoins >= 500)
            {
                GlobalVaribales.Instance.DeductCash(500);
                OnResumeSuccess();
            }
            else
            {
                PluginManager.Instance.ShowToast("Insuffcient Cash");
            }
        }

        public void OnResumeSuccess()
        {
            pauseGame = false;
            _UIHandler.ResumePage(false);

            if (ServerDataHandler.Instance.BaseData.isBannerAdAvailable)
                AdmobHandler_CaltaVo.Instance.HideBannerView();

            // Checking target time for Time bar
            if (LevelTimeManager.Instance.TargetTime <= (LevelManagerHandler.instance.LevelDetail[GlobalVaribales.Instance.LevelPrefabIndex].LevelTime) / 2)
            {
                // Raises the time bar target to at least half the level's LevelTime after a
                // revive: with LevelTime 120, a TargetTime of 40 becomes 60, while 80 is kept.
                LevelTimeManager.Instance.TargetTime = (LevelManagerHandler.instance.LevelDetail[GlobalVaribales.Instance.LevelPrefabIndex].LevelTime) / 2;
            }
            LevelTimeManager.Instance.StartTimer = true;

            CurrentPlayer.ResumePlayerDino();
            _UIHandler.GamePlayCanvas(true);
        }

        public void CloseResumePage()
        {
            _UIHandler.ResumePage(false);
            if (ServerDataHandler.Instance.BaseData.isBannerAdAvailable)
                AdmobHandler_CaltaVo.Instance.HideBannerView();

            // Declining the revive continues into the normal fail flow.
            ShowLevelFail();
        }

        public void Pause()
        {
            AudioListener.pause = true;
            _UIHandler.PausePage(true);
            _UIHandler.GamePlayCanvas(false);
            pauseGame = true;
            // With timeScale 0, Invoke calls and scaled timers stop as well; Retry and Home reset
            // it before leaving, because the value carries over into the next scene.
            Time.timeScale = 0;
        }

        public void UnPause()
        {
            // Audio is restored through InitialSoundCheck rather than unpaused outright, so a
            // player with sound turned off stays muted.
            InitialSoundCheck();
            Time.timeScale = 1;
            pauseGame = false;
            _UIHandler.PausePage(false);
            _UIHandler.GamePlayCanvas(true);
        }
        #endregion

        private void InitialSoundCheck()
        {
            // Each branch sets both the listener and the icon, so the two stay in step.
            if (GlobalVaribales.SoundState)
            {
                AudioListener.pause = false;
                SoundImage.sprite = SoundOnImage;
            }
            else
            {
                SoundImage.sprite = SoundOffImage;
                AudioListener.pause = true;
            }
        }

        public void SoundButton()
        {
            // Flips the stored preference, then reapplies it to the listener and the icon.
            if (GlobalVaribales.SoundState)
            {
                GlobalVaribales.SoundState = false;
            }
            else
            {
                GlobalVaribales.SoundState = true;
            }

            InitialSoundCheck();
        }

        public void CheckAndSetRateAndShareText()
        {
            // Both texts come from server data, so BaseData must be loaded before this is called.
            RateText.text = ServerDataHandler.Instance.BaseData.RatePopUp.message;
            ShareText.text = ServerDataHandler.Instance.BaseData.SharePopUp.message;
        }

        #region Dino Upgrade Text
        [SerializeField]
        private Animator DinoUpgradeText;

        public void ShowDinoUpgradeText()
        {
            // Ignored while the text is already showing, so overlapping calls don't stack disable
            // timers.
            if (DinoUpgradeText.gameObject.activeSelf)
                return;

            DinoUpgradeText.gameObject.SetActive(true);
            // Hides the text after the length of the animator's current state on layer 0.
            Invoke("DisableText", DinoUpgradeText.GetCurrentAnimatorStateInfo(0).length);
        }

        void DisableText()
        {
            DinoUpgradeText.gameObject.SetActive(false);
        }
        #endregion

        #region Free Cash & Continue
        #region Cash
        public void ClaimCash()
        {
            // Goes through AddCash, so a toast is shown and cashUpdate refreshes every counter.
            GlobalVaribales.Instance.AddCash(500);
        }
        public void WatchVideoToGet500Cash()
        {
            PluginManager.Instance.ShowRewardedVideoAd(0, RewardType_CaltaVo.FreeCash);
        }
        #endregion
        #endregion

        #region Button Functionalities
        public void Retry()
        {
            // Retry can come from the pause page, where timeScale is 0; since the value is global
            // it would otherwise carry into the reloaded scene.
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
            // Retrying level 1 during the tutorial restarts the help at step 0.
            if (GlobalVaribales.Instance.SelectedLevel == 1 && GlobalVaribales.Instance.IsHelpAvailable)
            {
                GlobalVaribales.HelpCount = 0;
            }
            // Reloads the current scene by way of the Loading scene, with NextSceneToLoad naming
            // the target.
            GlobalVaribales.NextSceneToLoad = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(SceneNames.Loading);
        }

        public void MoveToDinoSelection()
        {
            GlobalVaribales.NextSceneToLoad = SceneNames.DinoSelection;
            SceneManager.LoadScene(SceneNames.Loading);
        }

        public void Home(bool CallAd = false)
        {
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }
            // The interstitial is shown only when the caller asks for it.
            if (CallAd)
            {
                PluginManager.Instance.ShowLevelCompletedInterstitialAd();
            }
            GlobalVaribales.NextSceneToLoad = SceneNames.Menu;
            SceneManager.LoadScene(SceneNames.Loading);
        }

        public void RateUs()
        {
            PluginManager.Instance.RateUS();
            // Leaves 1.4 s for the store or share call before the popups close and the menu loads;
            // the string must match RateAndShareClose exactly.
            Invoke("RateAndShareClose", 1.4f);
        }

        public void ShareUs()
        {
            FacebookHandler_CaltaVo.Instance.Login(FacebookHandler_CaltaVo.SignIn.SHAREPOPUP);
            Invoke("RateAndShareClose", 1.4f);
        }
        public void RateAndShareClose()
        {
            if (_UIHandler.RatePopup.IsActive)
            {
                _UIHandler.RatePopup.Close();
            }
            if (_UIHandler.SharePopup.IsActive)
            {
                _UIHandler.SharePopup.Close();
            }
            GlobalVaribales.NextSceneToLoad = SceneNames.Menu;
            SceneManager.LoadScene(SceneNames.Loading);
        }

        public void ShowMoreGames()
        {
            PluginManager.Instance.MoreGames();
        }

        public void TutorialCompleteButtonClick()
        {
            GlobalVaribales.NextSceneToLoad = SceneNames.Menu;
            SceneManager.LoadScene(SceneNames.Loading);
        }

        public void PlayButtonSound()
        {
            if (SoundManager.Instance)
            {
                SoundManager.Instance.PlayButtonSound();
            }
        }

        public void CustomFabricEvent(string eventName)
        {
            // Events are sent only when online and only when the analytics handler exists.
            if (PluginManager.Instance.isInternetAvailable)
            {
                if (AnalyticsHandler_CaltaVo.Instance)
                    AnalyticsHandler_CaltaVo.Instance.TrackCustomEvent(eventName);
            }
        }

        #endregion

        #region Dinos Unlock System

        /// <summary>
        /// Hidden by ShowLevelFail once level 22 is unlocked.
        /// </summary>
        [SerializeField]
        private GameObject UnlockAllLevelsButton;

        #endregion
    }
}
