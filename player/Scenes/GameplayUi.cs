using DinosaurSim2019;
using UnityEngine;
using UnityEngine.UI;

namespace DinoSimPlayer
{
    /// <summary>
    /// The UI half of a gameplay scene: the game manager and its control buttons, the gameplay canvas (health,
    /// timer, mission panel, help, score popup), the pages (mission, pause, revive, fail, free cash, level
    /// complete, tutorial complete, rate, share), the offer popups, the sounds and the FPS display.
    /// </summary>
    public class GameplayUi
    {
        const int TargetTypes = 8;

        public GameManagerHandler Manager;
        public UIHandler Pages;
        public TargetManager Targets;
        public LevelTimeManager Timer;
        public MissionPanal Missions;

        public static GameplayUi Create()
        {
            var ui = new GameplayUi();
            GameManagerHandler manager = ui.Manager = Build.Add<GameManagerHandler>("GameManager");
            UIHandler pages = ui.Pages = Build.Add<UIHandler>("UIHandler");
            manager._UIHandler = pages;
            ui.Targets = Build.Add<TargetManager>("TargetManager");
            ui.Targets.AIVehicles = new GameObject[0];
            ui.Timer = Build.Add<LevelTimeManager>("LevelTimeManager");
            Build.Sounds();
            Build.Add<FPSDisplay>("FPSDisplay");

            ui.CreateGameplayCanvas();
            ui.CreateMissionPage();
            ui.CreatePages();
            ui.CreatePopups();
            return ui;
        }

        /// <summary>
        /// A page on its own canvas with a title; its buttons go on the returned BG.
        /// </summary>
        static PageAnimation Page(string name, string title, out Transform bg)
        {
            PageAnimation page = Build.Page(name);
            bg = page.BG.transform;
            Build.Text("Title", bg, title);
            return page;
        }

        void CreateGameplayCanvas()
        {
            GameManagerHandler manager = Manager;
            Pages.GameplayCanvas = Build.Canvas("GameplayCanvas");
            Transform g = Pages.GameplayCanvas.transform;

            manager.JoyStick = Build.Image("JoyStick", g).gameObject;
            manager.EatButton = Build.Button("Eat", g, manager.Eat).gameObject;
            manager.ThrowButton = Build.Button("Throw", g, manager.Throw).gameObject;
            manager.CrashButton = Build.Button("Crash", g, manager.Crash).gameObject;
            manager.ShootButton = Build.Button("Shoot", g, manager.ShootButtonClick);
            manager.WeaponTarget = Build.Image("WeaponTarget", g).gameObject;
            manager.PauseButton = Build.Button("Pause", g, manager.Pause).gameObject;
            manager.HealthBar = Build.Image("HealthBar", g);

            Timer.TimerObject = Build.Object("TimerObject", g);
            Timer.TimerText = Build.Text("Timer", Timer.TimerObject.transform);

            Text score = Build.Text("ScorePopup", g);
            score.gameObject.SetActive(false);
            Build.Set(Targets, "ScoreTextIngame", score);
            Build.Set(Targets, "ScoreTextObject", score.gameObject);

            Text upgrade = Build.Text("UpgradeText", g, "Upgrade your dino to destroy this!");
            upgrade.gameObject.SetActive(false);
            Build.Set(manager, "DinoUpgradeText", upgrade.gameObject.AddComponent<Animator>());

            // The mission panel: one row per LevelManagerHandler.TargetTypes.
            MissionPanal missions = Missions = Build.Add<MissionPanal>("MissionPanel", g);
            Transform m = missions.transform;
            missions.MissionTargetText = Build.Text("MissionTitle", m, "Mission").gameObject;
            missions.SurviveText = Build.Text("Survive", m);
            Timer.SurviveTimer = Build.Text("SurviveTimer", missions.SurviveText.transform);
            missions.MissionTargets = new GameObject[TargetTypes];
            missions.MissionTexts = new Text[TargetTypes];
            for (int i = 0; i < TargetTypes; i++)
            {
                missions.MissionTargets[i] = Build.Object("MissionTarget" + i, m);
                missions.MissionTexts[i] = Build.Text("Mission" + i, missions.MissionTargets[i].transform);
            }

            CreateHelp(g);
        }

        /// <summary>
        /// The tutorial's steps: level 1 walk, throw, walk, crush; level 2 eat.
        /// </summary>
        static void CreateHelp(Transform g)
        {
            HelpManager help = Build.Add<HelpManager>("Help", g);
            help.Arrow = Build.Image("Arrow", help.transform).transform;
            help.HelpText = Build.Text("Help", help.transform);
            Build.Set(help, "ArrowAnim", Build.Image("ArrowAnim", help.transform).gameObject);
            HelpProperties Step(string text, float x, float y, float rotation, bool arrow = true) => new HelpProperties
            {
                HelpText = text,
                IntialArrowPosition = new Vector3(x, y, 0),
                EndingArrowPosition = new Vector3(x, y + 40, 0),
                ArrowRotation = rotation,
                IsArrowRequired = arrow,
            };
            help.helpProperties = new[]
            {
                Step("Walk to a car", -300, -150, 0),
                Step("Throw the car", 300, -100, 180),
                Step("Crush the car", 300, -200, 180),
                Step("Find a human to eat", 0, 0, 0, false),
                Step("Eat the human now", 0, 100, 90),
            };
        }

        void CreateMissionPage()
        {
            PageAnimation page = Pages.MissionTargetCanvas = Page("MissionPage", "Mission", out Transform bg);
            MissionPanal missions = Missions;
            missions.MissionPanalOnPage = Build.Object("MissionList", bg);
            Transform list = missions.MissionPanalOnPage.transform;
            missions.MissionTargetsOnPage = new GameObject[TargetTypes];
            missions.MissionTextOnPage = new Text[TargetTypes];
            missions.MissionCountTextsOnPage = new Text[TargetTypes];
            missions.TickMarks = new GameObject[TargetTypes];
            for (int i = 0; i < TargetTypes; i++)
            {
                Transform row = (missions.MissionTargetsOnPage[i] = Build.Object("MissionRow" + i, list)).transform;
                missions.MissionTextOnPage[i] = Build.Text("MissionGoal" + i, row);
                missions.MissionCountTextsOnPage[i] = Build.Text("MissionCount" + i, row);
                missions.TickMarks[i] = Build.Image("Tick" + i, row).gameObject;
            }
            missions.SurviveTextOnPage = Build.Text("SurviveGoal", bg);
            missions.SurviveTextOnPage.gameObject.SetActive(false);

            LevelTimeManager timer = Timer;
            UIHandler pages = Pages;
            Build.PageButtons(page, Build.Button("StartMission", bg, () =>
            {
                pages.MissionPage(false);
                timer.StartGameTimer();
            }));
        }

        void CreatePages()
        {
            GameManagerHandler manager = Manager;
            UIHandler pages = Pages;
            Transform bg;

            // Coins show with the end pages; CashText follows GlobalVaribales.cashUpdate.
            manager.CoinsPanal = Build.Object("CoinsPanel", Build.Canvas("CoinsCanvas").transform);
            manager.CashText = Build.Text("Coins", manager.CoinsPanal.transform);
            manager.CoinsPanal.SetActive(false);

            PageAnimation pause = pages.PausePageCanvas = Page("PausePage", "Paused", out bg);
            Button sound = Build.Button("Sound", bg, manager.SoundButton);
            Build.Set(manager, "SoundImage", sound.GetComponent<Image>());
            Build.Set(manager, "SoundOnImage", Build.Sprite("SoundOn"));
            Build.Set(manager, "SoundOffImage", Build.Sprite("SoundOff"));
            Build.PageButtons(pause,
                Build.Button("Resume", bg, manager.UnPause),
                Build.Button("Retry", bg, manager.Retry),
                Build.Button("Home", bg, () => manager.Home(true)),
                sound);

            PageAnimation revive = pages.ResumePageCanvas = Page("RevivePage", "Revive for 500 cash or watch a video", out bg);
            Transform content = Build.Object("ReviveContent", bg).transform;
            Build.Set(manager, "ReviveContentPopup", content);
            Build.PageButtons(revive,
                Build.Button("ReviveWithCash", content, manager.ResumeWithCash),
                Build.Button("ReviveVideo", content, manager.WatchVideoToResume),
                Build.Button("NoThanks", content, manager.CloseResumePage));

            // The ad already showed with the fail and complete pages: their Home shows none.
            PageAnimation fail = pages.LevelFailCanvas = Page("LevelFailPage", "Level Failed", out bg);
            Build.Set(manager, "UnlockAllLevelsButton", Build.Button("UnlockAllLevels", bg, () => manager.BuyProduct(7)).gameObject);
            Build.PageButtons(fail,
                Build.Button("Retry", bg, manager.Retry),
                Build.Button("Home", bg, () => manager.Home(false)),
                Build.Button("DinoSelection", bg, manager.MoveToDinoSelection));

            PageAnimation freeCash = pages.BeforeLevelCompleteCanvas = Page("FreeCashPage", "Free Cash", out bg);
            content = Build.Object("FreeCashContent", bg).transform;
            Build.Set(manager, "FreeCashContentPopup", content);
            Button claim = Build.Button("ClaimFreeCash", content, manager.WatchVideoToGet500Cash);
            FreeCashpage freeCashPage = freeCash.gameObject.AddComponent<FreeCashpage>();
            Build.Set(freeCashPage, "ClaimButton", claim);
            Build.PageButtons(freeCash, claim, Build.Button("Continue", content, manager.CloseFreeCashPage));

            // Buttons hidden by script (UnlockAllDinos, UnlockAllLevels) stay out of the page's Buttons,
            // which the page shows again as it opens.
            PageAnimation complete = pages.LevelCompleteCanvas = Page("LevelCompletePage", "Level Complete", out bg);
            LevelComplete levelComplete = complete.gameObject.AddComponent<LevelComplete>();
            Build.Set(levelComplete, "ScoreText", Build.Text("Score", bg));
            Build.Set(levelComplete, "RewardText", Build.Text("Reward", bg));
            Button doubleReward = Build.Button("DoubleReward", bg, levelComplete.RewardButtonClick);
            Build.Set(levelComplete, "RewardButton", doubleReward);
            Build.Set(levelComplete, "UnlockAllDinosButton", Build.Button("UnlockAllDinos", bg, levelComplete.BuyUnlockAllDinos).gameObject);
            Build.PageButtons(complete,
                Build.Button("Next", bg, levelComplete.Next),
                doubleReward,
                Build.Button("Share", bg, levelComplete.Share),
                Build.Button("WhatsApp", bg, levelComplete.WatsupShare),
                Build.Button("FreeCash", bg, levelComplete.FreeCash),
                Build.Button("Home", bg, () => manager.Home(false)));

            PageAnimation tutorial = pages.TutorialCompletedCanvas = Page("TutorialCompletePage", "Tutorial Completed", out bg);
            Build.PageButtons(tutorial, Build.Button("Continue", bg, manager.TutorialCompleteButtonClick));

            PageAnimation rate = pages.RatePopup = Page("RatePopup", "Rate Us", out bg);
            Build.Set(manager, "RateText", Build.Text("RateMessage", bg));
            Build.PageButtons(rate, Build.Button("Rate", bg, manager.RateUs), Build.Button("CloseRate", bg, manager.RateAndShareClose));

            PageAnimation share = pages.SharePopup = Page("SharePopup", "Share", out bg);
            Build.Set(manager, "ShareText", Build.Text("ShareMessage", bg));
            Build.PageButtons(share, Build.Button("ShareUs", bg, manager.ShareUs), Build.Button("CloseShare", bg, manager.RateAndShareClose));
        }

        /// <summary>
        /// The offers after failing: both start active and hide themselves in Awake.
        /// </summary>
        void CreatePopups()
        {
            RandomDiscountPopup discount = Manager.RandomDiscountPopup = Build.Canvas("DiscountPopup").gameObject.AddComponent<RandomDiscountPopup>();
            Transform d = discount.transform;
            Build.Text("Title", d, "Special offer");
            string[] offers = { "NoAds", "UnlockAllLevels", "UnlockAllDinos" };
            UnityEngine.Events.UnityAction[] buy = { discount.BuyNoAds, discount.BuyUnlockAllLevels, discount.BuyUnlockAllDinos };
            var panels = new GameObject[offers.Length];
            var prices = new Text[offers.Length];
            for (int i = 0; i < offers.Length; i++)
            {
                panels[i] = Build.Object(offers[i] + "Offer", d);
                prices[i] = Build.Text(offers[i] + "Price", panels[i].transform);
                Build.Button("Buy" + offers[i], panels[i].transform, buy[i]);
            }
            Build.Set(discount, "Inapps", panels);
            Build.Set(discount, "PriceTexts", prices);
            Build.Button("CloseDiscount", d, () => discount.gameObject.SetActive(false));

            RandomDinoUnlockPopup dino = Manager.RandomDinoUnlockPopup = Build.Canvas("SpecialDinoPopup").gameObject.AddComponent<RandomDinoUnlockPopup>();
            Transform s = dino.transform;
            Build.Text("Title", s, "Special dino offer");
            Build.Set(dino, "PriceText", Build.Text("SpecialDinoPrice", s));
            Build.Button("BuySpecialDino", s, dino.BuySpecialDinosaur);
            Build.Button("CloseSpecialDino", s, () => dino.gameObject.SetActive(false));
        }
    }
}
