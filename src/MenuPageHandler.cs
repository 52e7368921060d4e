/*
 * Controls the main menu: it opens and closes the settings, level selection, store and shop pages,
 * keeps the coin text in step with cash changes, and toggles sound. It also scrolls the level
 * selection panel in 320-unit pages and starts the selected level. CheckForLevelUnlock sets the
 * tile sprites and pre-scrolls the panel. LateUpdate eases the panel toward the target offset in
 * PanalMoveValue while level selection is open. Other buttons pass requests on to the plugin,
 * games-service and analytics handlers.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class MenuPageHandler : MonoBehaviour
{
    public static MenuPageHandler Instance;
    [SerializeField]
    Vector3 CurrentPanalPosition = Vector3.zero;
    public MenuPage MenuPage;
    [SerializeField]
    private PageAnimation SettingsPage;

    [SerializeField]
    private PageAnimation LevelSelection;
    [SerializeField]
    private PageAnimation StorePage;
    [SerializeField]
    private PageAnimation ShopPage;
    [SerializeField]
    private PageAnimation DailyBonus;
    [SerializeField]
    Text CoinsText;


    [Header("Level Selection Properties")]
    [SerializeField]
    public Transform LevelSelectionPanal;
    RectTransform rectTransform;
    [SerializeField]
    private float PanalMoveValue;
    [SerializeField]
    private Image[] Levels;
    [SerializeField]
    private Sprite Locked;
    [SerializeField]
    private Sprite Unlocked;
    [SerializeField]
    Image SoundButtonImage;
    [SerializeField]
    Sprite[] SoundButtonImages;
    void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so cash changes update the text only
        // while the menu is active.
        GlobalVaribales.cashUpdate += CoinsTextUpdate;
    }
    void OnDisable()
    {
        GlobalVaribales.cashUpdate -= CoinsTextUpdate;
    }
    void CoinsTextUpdate()
    {
        if (CoinsText)
        {
            CoinsText.text = GlobalVaribales.Instance.GetCoins.ToString();
        }
    }
    void Awake()
    {
        Instance = this;
        rectTransform = LevelSelectionPanal.GetComponent<RectTransform>();
        InitialSoundCheck();
    }
    void Start()
    {

        GlobalVaribales.UpdateCash();
    }
    #region PageActivations

    public void OpenLevelSelectionFromDino()
    {
        if (LevelSelection)
        {
            LevelSelection.Open(false);
        }
        CheckForLevelUnlock();
    }
    public void OpenLevelSelection()
    {
        // In help mode the selection page is skipped, and level 1 starts through dinosaur
        // selection.
        if (GlobalVaribales.Instance.IsHelpAvailable)
        {
            GlobalVaribales.Instance.SelectedLevel = 1;
            GlobalVaribales.NextSceneToLoad = SceneNames.DinoSelection;
            SceneManager.LoadScene(SceneNames.Loading);
            return;
        }
        if (LevelSelection)
        {
            LevelSelection.Open(false);
        }
        CheckForLevelUnlock();
    }
    public void CloseLevelSelection()
    {
        if (LevelSelection)
        {
            LevelSelection.Close();
        }
    }
    public void OpenSettingsPage()
    {
        if (SettingsPage)
        {
            SettingsPage.Open(false);
        }
    }
    public void CloseSettingsPage()
    {
        if (SettingsPage)
        {
            SettingsPage.Close();
        }
    }
    public void OpenStorePage()
    {
        if (StorePage)
        {
            StorePage.Open(false);
            StorePage.GetComponent<StorePage>().UpdatePrices();
        }
    }
    public void CloseStorePage()
    {
        if (StorePage)
        {
            StorePage.Close();
        }
    }
    public void OpenShopPage()
    {
        // Does nothing if the shop is already open, so prices are not refreshed twice.
        if (ShopPage && !ShopPage.IsActive)
        {
            ShopPage.Open(false);
            ShopPage.GetComponent<ShopPage>().UpdatePrices();
        }
    }
    public void CloseShopPage()
    {
        if (ShopPage)
        {
            ShopPage.Close();
        }
    }

    /// <summary>
    /// Level tile i is level i + 2; tiles up to level UnlockedLevel get the unlocked sprite, and the
    /// panel is scrolled one page for each tile before the last unlocked one.
    /// </summary>
    public void CheckForLevelUnlock()
    {
        // The offset is reset to zero before pre-scrolling. Example: UnlockedLevel 4 unlocks tiles
        // 0 to 2 and calls NextButton twice, giving -640 unless the limit stops it.
        PanalMoveValue = 0f;
        int unlockedTileCount = GameDataHandler.Instance.GameData.UnlockedLevel - 1;
        for (int i = 0; i < Levels.Length; i++)
        {
            if (i < unlockedTileCount)
            {
                Levels[i].sprite = Unlocked;
            }
            else
            {
                Levels[i].sprite = Locked;
            }
            if (i < unlockedTileCount - 1)
            {
                NextButton();
            }
        }
    }
    #endregion
    void LateUpdate()
    {
        if (LevelSelection.IsActive)
        {
            CurrentPanalPosition = LevelSelectionPanal.transform.localPosition;
            CurrentPanalPosition.x = PanalMoveValue;
            // Eases the x position toward PanalMoveValue by a fraction of deltaTime times 10 of
            // the gap each frame; y and z stay unchanged.
            LevelSelectionPanal.transform.localPosition = Vector3.Lerp(LevelSelectionPanal.transform.localPosition, CurrentPanalPosition, Time.deltaTime * 10);
        }
    }
    #region LevelSelectionPanal

    public void NextButton()
    {
        // Stops at minus (panel width minus 320). With a width of 1600 the offset goes 0, -320,
        // -640, -960, -1280 and stays there.
        if (PanalMoveValue <= -rectTransform.rect.width + 320)
        {
            return;
        }
        PanalMoveValue -= 320f;
    }
    public void PrevButton()
    {
        // Zero is the leftmost page, so the offset never goes positive.
        if (PanalMoveValue >= 0f)
        {
            return;
        }
        PanalMoveValue += 320f;
    }
    #endregion
    #region Level Selection
    public void SelectLevel(int levelNumber)
    {
        // The tile index becomes the level number, tile i being level i + 2; levels above
        // UnlockedLevel are ignored.
        levelNumber += 2;
        if (levelNumber > GameDataHandler.Instance.GameData.UnlockedLevel) return;
        GlobalVaribales.Instance.SelectedLevel = levelNumber;
        GlobalVaribales.NextSceneToLoad = SceneNames.DinoSelection;
        SceneManager.LoadScene(SceneNames.Loading);
    }
    #endregion
    void InitialSoundCheck()
    {
        // Sprite index 1 shows sound on and index 0 shows sound off; SoundButton keeps the same
        // mapping.
        if (GlobalVaribales.SoundState)
        {
            AudioListener.pause = false;
            SoundButtonImage.sprite = SoundButtonImages[1];
        }
        else
        {
            SoundButtonImage.sprite = SoundButtonImages[0];
            AudioListener.pause = true;
        }
    }
    public void SoundButton()
    {

        if (GlobalVaribales.SoundState)
        {
            GlobalVaribales.SoundState = false;
            AudioListener.pause = true;
            SoundButtonImage.sprite = SoundButtonImages[0];
        }
        else
        {
            GlobalVaribales.SoundState = true;
            SoundButtonImage.sprite = SoundButtonImages[1];
            AudioListener.pause = false;
        }
    }
    public void ShowLeaderBoards()
    {
        GooglePlayGamesHandler.Instance.SignIn(GooglePlayGamesHandler.SignInType.LEADERBOARD);
    }
    public void ShowAchivements()
    {
        GooglePlayGamesHandler.Instance.SignIn(GooglePlayGamesHandler.SignInType.ACHEIVMENTS);
    }

    public void RateGame()
    {
        PluginManager.Instance.RateUS();
    }
    public void ShowMoreGames()
    {
        PluginManager.Instance.MoreGames();
    }
    public void OpenPromo()
    {
        PluginManager.Instance.ShowPromoPage("Enter Promo Code", "Apply", "Cancel");
    }

    public void OpenPrivacyPolicy()
    {
        if (PluginManager.Instance.isInternetAvailable)
        {
            Application.OpenURL("http://games.example/privacypolicy.html");
        }
    }
    public void GoogleSignIn()
    {
        GooglePlayGamesHandler.Instance.SignIn(GooglePlayGamesHandler.SignInType.NONE);
    }
    public void CustomFabricEvent(string eventName)
    {

        // Events are tracked only with an internet connection and an analytics instance present.
        if (PluginManager.Instance.isInternetAvailable)
        {
            if (AnalyticsHandler_CaltaVo.Instance)
            {
                AnalyticsHandler_CaltaVo.Instance.TrackCustomEvent(eventName);
            }
        }
    }
}
