/*
 * Builds the menu scene's object tree in code and wires every button to a handler method. Create
 * makes the MenuPageHandler first, then the sounds, the FPS counter and the intro, then the canvas
 * pages, and only at the end hands the handler its pages, the level tile images, the coin text and
 * the sound sprites. The store, shop and daily bonus pages come from helpers that attach the page
 * script and return the PageAnimation, so Create can pass each one to the handler. Most clicks go
 * through Logged, which runs the handler method and then reports a named event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DinoSimPlayer
{
    /// <summary>
    /// The menu: the page handler and its pages (menu buttons, settings, level selection, store, shop,
    /// daily and welcome bonus), the intro dino, the music and the FPS counter.
    /// </summary>
    public static class MenuScene
    {
        /// <summary>
        /// Number of level tiles in the selection strip; the loop and the levels array both size
        /// from it.
        /// </summary>
        const int LevelTiles = 21;
        /// <summary>
        /// Horizontal step between tiles, so tile i sits at x = i * 320 and the whole strip spans
        /// 21 * 320 = 6720.
        /// </summary>
        const float PageWidth = 320f;

        public static void Create()
        {
            // First root: its Awake sets MenuPageHandler.Instance, which StorePage's Awake may use.
            MenuPageHandler menu = Build.Add<MenuPageHandler>("MenuPageHandler");
            Build.Sounds();
            Build.Add<FPS>("FPS");
            CreateIntro();

            Transform canvas = Build.Canvas("MenuCanvas").transform;
            // Wraps an action so a click first runs it and then calls menu.CustomFabricEvent with
            // the given name; Settings, the sound button, prev/next and the close buttons skip
            // this wrapper and are bound directly.
            UnityAction Logged(UnityAction action, string eventName) => () =>
            {
                action();
                menu.CustomFabricEvent(eventName);
            };

            // Menu page: its buttons rise in once the intro calls MenuPage.Open.
            MenuPage menuPage = Build.Add<MenuPage>("MenuPage", canvas);
            Transform buttons = menuPage.transform;
            Build.Set(menuPage, "Buttons", new[]
            {
                Build.Button("Play", buttons, Logged(menu.OpenLevelSelection, "Play Clicked")).gameObject,
                Build.Button("Settings", buttons, menu.OpenSettingsPage).gameObject,
                Build.Button("Store", buttons, Logged(menu.OpenStorePage, "Store Opened")).gameObject,
                Build.Button("Shop", buttons, Logged(menu.OpenShopPage, "Shop Opened")).gameObject,
            });
            menu.MenuPage = menuPage;
            Text coins = Build.Text("Coins", canvas);

            // Settings page.
            PageAnimation settings = Build.Page("SettingsPage", canvas);
            Transform bg = settings.BG.transform;
            Button sound = Build.Button("Sound", bg, menu.SoundButton);
            Build.PageButtons(settings,
                sound,
                Build.Button("PrivacyPolicy", bg, Logged(menu.OpenPrivacyPolicy, "Privacy Policy Clicked")),
                Build.Button("RateUs", bg, Logged(menu.RateGame, "Rate Us Clicked")),
                Build.Button("MoreGames", bg, Logged(menu.ShowMoreGames, "More Games Clicked")),
                Build.Button("Promo", bg, Logged(menu.OpenPromo, "Promo Clicked")),
                Build.Button("Leaderboards", bg, Logged(menu.ShowLeaderBoards, "Leaderboards Clicked")),
                Build.Button("Achievements", bg, Logged(menu.ShowAchivements, "Achievements Clicked")),
                Build.Button("GoogleSignIn", bg, Logged(menu.GoogleSignIn, "Google Sign In Clicked")),
                Build.Button("CloseSettings", bg, menu.CloseSettingsPage));

            // Level selection: one 320 wide page per tile; tile i is level i + 2.
            PageAnimation levelSelection = Build.Page("LevelSelectionPage", canvas);
            bg = levelSelection.BG.transform;
            GameObject panel = Build.Object("LevelPanel", bg);
            panel.AddComponent<RectTransform>().rect = new Rect(0, 0, LevelTiles * PageWidth, 480);
            var levels = new Image[LevelTiles];
            for (int i = 0; i < LevelTiles; i++)
            {
                // Copies the loop variable so each click lambda keeps its own index; a C# for loop
                // shares one variable across iterations, so without the copy every tile would pass
                // 21.
                int index = i;
                // With i = 3 the button is named Level5, sits at x = 960 and calls SelectLevel(3),
                // so the handler gets the zero-based tile index rather than the level number in
                // the name.
                Button tile = Build.Button("Level" + (i + 2), panel.transform, () => menu.SelectLevel(index));
                tile.transform.localPosition = new Vector3(i * PageWidth, 0, 0);
                // levels[i] belongs to tile i, the same index that tile passes to SelectLevel.
                levels[i] = tile.GetComponent<Image>();
            }
            // Created without a click action; CreateStore adds the purchase listener, so this
            // button has to exist before CreateStore is called.
            Button unlockAllLevels = Build.Button("UnlockAllLevels", bg, null);
            unlockAllLevels.gameObject.AddComponent<AnimateButton>();
            Build.PageButtons(levelSelection,
                Build.Button("Prev", bg, menu.PrevButton),
                Build.Button("Next", bg, menu.NextButton),
                Build.Button("CloseLevelSelection", bg, menu.CloseLevelSelection),
                unlockAllLevels);

            // Like UnlockAllLevels, its click is attached in CreateStore; it is parented to the
            // canvas itself rather than to any page background.
            Button unlockAllDinos = Build.Button("UnlockAllDinos", canvas, null);
            unlockAllDinos.gameObject.AddComponent<AnimateButton>();
            PageAnimation store = CreateStore(canvas, menu, unlockAllLevels, unlockAllDinos);
            PageAnimation shop = CreateShop(canvas, menu);
            PageAnimation dailyBonus = CreateDailyBonus(canvas);

            // The handler receives its pages only here, after CreateStore, CreateShop and
            // CreateDailyBonus have each returned a finished page.
            Build.Set(menu, "SettingsPage", settings);
            Build.Set(menu, "LevelSelection", levelSelection);
            Build.Set(menu, "StorePage", store);
            Build.Set(menu, "ShopPage", shop);
            Build.Set(menu, "DailyBonus", dailyBonus);
            Build.Set(menu, "CoinsText", coins);
            menu.LevelSelectionPanal = panel.transform;
            Build.Set(menu, "Levels", levels);
            Build.Set(menu, "Locked", Build.Sprite("Locked"));
            Build.Set(menu, "Unlocked", Build.Sprite("Unlocked"));
            Build.Set(menu, "SoundButtonImage", sound.GetComponent<Image>());
            // The order is SoundOff at index 0 and SoundOn at index 1.
            Build.Set(menu, "SoundButtonImages", new[] { Build.Sprite("SoundOff"), Build.Sprite("SoundOn") });
        }

        /// <summary>
        /// The dino walking out of its door; the intro opens the menu page (or level selection) after a second.
        /// </summary>
        static void CreateIntro()
        {
            MenuDinoIntro intro = Build.Add<MenuDinoIntro>("MenuDinoIntro");
            AudioSource footSteps = Build.Audio("Dinosaur", intro.transform);
            MenuDino dino = footSteps.gameObject.AddComponent<MenuDino>();
            dino.gameObject.AddComponent<Animator>();
            Build.Set(dino, "stepSounds", Build.Clips("DinoStep", 2));
            Build.Set(dino, "DinoRoar", Build.Clip("DinoRoar", 2f));
            Build.Set(dino, "DinoAudioSource", Build.Add<AudioSource>("RoarSource", dino.transform));
            intro.Dinosuar = dino.transform;
            Build.Set(intro, "DoorSource", Build.Audio("DoorSource", intro.transform));
        }

        static PageAnimation CreateStore(Transform canvas, MenuPageHandler menu, Button unlockAllLevels, Button unlockAllDinos)
        {
            PageAnimation page = Build.Page("StorePage", canvas);
            StorePage store = page.gameObject.AddComponent<StorePage>();
            Transform bg = page.BG.transform;
            store.NoAdsText = Build.Text("PriceNoAds", bg);
            store.UnlockAllLevels = Build.Text("PriceUnlockAllLevels", bg);
            store.UnlockAllDinos = Build.Text("PriceUnlockAllDinos", bg);
            store.UnlockAllDinosAndLevels = Build.Text("PriceUnlockAll", bg);
            // Each store button passes a fixed product index to StorePage.BuyProduct.
            store.NoAdsButtom = Build.Button("BuyNoAds", bg, () => store.BuyProduct(6));
            store.UnlockAllLevelsButton = Build.Button("BuyUnlockAllLevels", bg, () => store.BuyProduct(7));
            store.UnlockAllDinosButton = Build.Button("BuyUnlockAllDinos", bg, () => store.BuyProduct(8));
            store.UnllockAllLevelsAndDinosButton = Build.Button("BuyUnlockAll", bg, () => store.BuyProduct(9));
            store.UnlockAllLevelsButtonInLevelSelection = unlockAllLevels;
            // The level-selection shortcut passes 7, the same index as BuyUnlockAllLevels, so both
            // buttons buy one product; the menu shortcut below likewise matches BuyUnlockAllDinos
            // with 8.
            unlockAllLevels.onClick.AddListener(() => store.BuyProduct(7));
            // Stored as a GameObject, unlike the level-selection shortcut, which is stored as a
            // Button.
            store.UnlockAllDinosButtonInMenu = unlockAllDinos.gameObject;
            unlockAllDinos.onClick.AddListener(() => store.BuyProduct(8));
            Build.PageButtons(page, store.NoAdsButtom, store.UnlockAllLevelsButton, store.UnlockAllDinosButton,
                store.UnllockAllLevelsAndDinosButton, Build.Button("CloseStore", bg, menu.CloseStorePage));
            return page;
        }

        static PageAnimation CreateShop(Transform canvas, MenuPageHandler menu)
        {
            PageAnimation page = Build.Page("ShopPage", canvas);
            ShopPage shop = page.gameObject.AddComponent<ShopPage>();
            Transform bg = page.BG.transform;
            // The six price texts pair with buttons 0 to 5; the buttons array has two more slots,
            // for the video and close buttons filled after the loop.
            shop.PriceTexts = new Text[6];
            var buttons = new Button[8];
            for (int i = 0; i < 6; i++)
            {
                // Same per-iteration copy as the level tiles, so BuyCash3 calls BuyProduct(3).
                int index = i;
                shop.PriceTexts[i] = Build.Text("Cash" + i + "Price", bg);
                buttons[i] = Build.Button("BuyCash" + i, bg, () => shop.BuyProduct(index));
            }
            buttons[6] = Build.Button("WatchVideo", bg, shop.WatchVideofor1000);
            buttons[7] = Build.Button("CloseShop", bg, menu.CloseShopPage);
            // All eight buttons go to PageButtons in one array, the six purchases first.
            Build.PageButtons(page, buttons);
            return page;
        }

        /// <summary>
        /// The daily bonus on its own canvas (its script keeps running while closed), and the welcome bonus page.
        /// </summary>
        static PageAnimation CreateDailyBonus(Transform canvas)
        {
            PageAnimation page = Build.Page("DailyBonusPage", canvas);
            DailyBonusPage daily = page.gameObject.AddComponent<DailyBonusPage>();
            Transform bg = page.BG.transform;
            daily.ContentRect = Build.Add<ScrollRect>("Content", bg);
            Transform content = daily.ContentRect.transform;
            daily.DailyBonusPriceText = new Text[7];
            daily.ClaimButtons = new Button[7];
            daily.DayText = new Text[7];
            // Object names count days from 1 while the click index counts from 0, so ClaimDay1
            // calls ClaimButtonClick(0) and ClaimDay7 calls ClaimButtonClick(6).
            for (int i = 0; i < 7; i++)
            {
                int index = i;
                daily.DayText[i] = Build.Text("Day" + (i + 1), content);
                daily.DailyBonusPriceText[i] = Build.Text("Day" + (i + 1) + "Price", content);
                daily.ClaimButtons[i] = Build.Button("ClaimDay" + (i + 1), content, () => daily.ClaimButtonClick(index));
            }
            Build.PageButtons(page, Build.Button("CloseDailyBonus", bg, daily.Close));

            PageAnimation welcome = Build.Page("WelcomeBonusPage", canvas);
            Build.Text("WelcomeBonus", welcome.BG.transform, "Welcome Bonus 1000");
            // Claiming first calls WelcomeBonusClick on the daily bonus script, then closes the
            // welcome page.
            Build.PageButtons(welcome, Build.Button("ClaimWelcomeBonus", welcome.BG.transform, () =>
            {
                daily.WelcomeBonusClick();
                welcome.Close();
            }));
            // The welcome page is not returned to Create; the daily bonus script holds the only
            // reference this scene code keeps to it.
            daily.WelcomeBonusPage = welcome;
            return page;
        }
    }
}
