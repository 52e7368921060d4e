/*
 * Drives the menu scene through Play commands ("wait" seconds, "tap" a named button) and checks
 * the text Screen() dumps, the output a Play call returns, and the saved GameData in Data. Data
 * stays in place across Restart, so a test can claim, buy or toggle something, relaunch and see it
 * again; RestartWith edits it first. A purchase succeeds only when BillingStore.PayNextPurchase is
 * called before the buying tap, and setting Application.internetReachability changes what
 * online-only buttons do from then on.
 */
using System;
using System.Globalization;
using Services;
using UnityEngine;
using Xunit;

namespace DinoSim.Tests
{
    /// <summary>
    /// The menu: start, bonuses, sound, levels, links, store, shop, services and saving; the daily bonus and level tile rules, the store's states and every purchase.
    /// </summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Local x of the level panel; the level tests compare it rounded to whole units, starting
        /// at -320 and moving 320 per page.
        /// </summary>
        static float PanelX => GameObject.Find("LevelPanel").transform.localPosition.x;

        /// <summary>
        /// Sets the saved data, then starts again with the welcome bonus already claimed.
        /// </summary>
        void RestartWith(Action<GameData> change)
        {
            // Set before the change runs, so a test's change can still put the welcome popup back.
            Data.WelcomeBonusPopup = 1;
            change(Data);
            // Relaunching after the edit makes the menu read the changed data as it starts.
            Restart();
        }

        [Fact]
        public void MenuStartShowsButtonsAndCoins()
        {
            RestartWith(d => d.CashPref = 250);
            // Right after launch the buttons are not listed yet; they only appear once the
            // two-second wait has passed.
            Assert.DoesNotContain("Play,", Screen());

            Play("wait 2");

            // The 250 coins set through RestartWith show as the coin label.
            Assert.Contains("Coins: 250", Screen());
            Assert.Contains("buttons: Play, Settings, Store, Shop", Screen());
            // The intro's animation event stops the dino's walk.
            GameObject.Find("MenuDinoIntro").SendMessage("DisableWalk");
            // DisableWalk is sent by hand here, and the dinosaur's animator then holds Idle as its
            // last trigger.
            Assert.Equal("Idle", GameObject.Find("Dinosaur").GetComponent<Animator>().LastTrigger);
        }

        [Fact]
        public void WelcomeBonusOnceThenDailyBonusFirstDay()
        {
            // Fresh data with no RestartWith, so the welcome popup is shown.
            Play("wait 3");
            Assert.Contains("WelcomeBonus: Welcome Bonus 1000", Screen());
            Play("tap ClaimWelcomeBonus");
            // Cash starts at 0, so the claim leaves exactly 1000.
            Assert.Equal(1000, Data.CashPref);

            // Plain Restart keeps Data, so the welcome claim stays and the daily bonus page comes
            // up instead.
            Restart();
            Play("wait 3");
            Assert.DoesNotContain("WelcomeBonus", Screen());
            Assert.Contains("Day7: DAY 7+", Screen());
            string claimed = Play("tap ClaimDay1");

            Assert.Contains("Toast: 500 Cash Added", claimed);
            // 1000 from the welcome bonus plus 500 for day 1 gives 1500.
            Assert.Equal(1500, Data.CashPref);
            Assert.Equal(1, Data.DailyBonusDayCount);
            // The claim time is stored as text so the next launch can measure the gap since it.
            Assert.NotEqual("", Data.DailyBonusTime);

            // A claim an hour ago still reads after the phone's locale changes.
            Data.DailyBonusTime = DateTime.Now.AddHours(-1).ToString();
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The time was written under the old culture and is read under de-DE; no ClaimDay
            // button afterwards means it parsed as one hour ago, inside the waiting period.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Restart();
                Play("wait 3");
            }
            finally
            {
                // Restored in finally so a failed launch cannot leave later tests running under
                // de-DE.
                CultureInfo.CurrentCulture = culture;
            }
            Assert.DoesNotContain("ClaimDay", Screen());
        }

        /// <summary>
        /// Rows: count 2 after 25 hours offers day 3 for 1500 and moves the count to 3; count 2
        /// after 23 hours offers nothing and keeps 2; count 6 after 25 hours offers day 7 for 3500
        /// and moves to 7.
        /// </summary>
        [Theory]
        [InlineData(2, 25, 1500, 3)]
        [InlineData(2, 23, 0, 2)]
        [InlineData(6, 25, 3500, 7)]
        public void DailyBonusOffersOneDayByCount(int dayCount, int hoursSinceClaim, int cash, int newDayCount)
        {
            RestartWith(d =>
            {
                d.DailyBonusDayCount = dayCount;
                d.DailyBonusTime = DateTime.Now.AddHours(-hoursSinceClaim).ToString();
            });

            // A launch without a claim keeps the day; only the offered day's button is interactable,
            // and a claim closes the page.
            Play("wait 3");
            // The first launch only waits, so the relaunch still sees the same count and offer.
            Restart();
            // All seven buttons are tapped, yet cash ends at one day's reward, because only the
            // offered button reacts and its claim closes the page.
            Play("wait 3", "tap ClaimDay1", "tap ClaimDay2", "tap ClaimDay3", "tap ClaimDay4", "tap ClaimDay5",
                "tap ClaimDay6", "tap ClaimDay7");

            Assert.Equal(cash, Data.CashPref);
            Assert.Equal(newDayCount, Data.DailyBonusDayCount);
        }

        [Fact]
        public void SoundButtonTurnsSoundOffAndOn()
        {
            Play("wait 2", "tap Settings", "wait 2");
            Assert.Contains("Sound [SoundOn]", Screen());

            Play("tap Sound");
            Assert.Contains("Sound [SoundOff]", Screen());
            // Sound off is saved as 0 and also pauses the global audio listener.
            Assert.Equal(0, Data.SoundPref);
            Assert.True(AudioListener.pause);

            Play("tap Sound");
            Assert.Contains("Sound [SoundOn]", Screen());
            Assert.False(AudioListener.pause);
        }

        [Fact]
        public void LevelSelectionScrollsAndOpensDinoSelection()
        {
            // The argument is the highest unlocked level, as the tile test shows.
            TutorialDone(3);
            Play("wait 2", "tap Play", "wait 2");
            Assert.Equal(-320, PanelX, 0);

            // Next moves the panel one page left, from -320 to -640; Prev brings it back.
            Play("tap Next", "wait 1");
            Assert.Equal(-640, PanelX, 0);
            Play("tap Prev", "wait 1");
            Assert.Equal(-320, PanelX, 0);

            Play("tap Level3", "wait 3");
            Assert.StartsWith("[DinoSelection_Scene]", Screen());
            // Choosing a tile stores its number as the selected level before the dino selection
            // scene opens.
            Assert.Equal(3, GlobalVaribales.Instance.SelectedLevel);
        }

        [Fact]
        public void PlayWithTutorialPendingGoesToTutorialDinoSelection()
        {
            // Fresh data leaves the tutorial pending, so Play skips level selection and goes to
            // dino selection with level 1.
            Play("wait 2", "tap Play", "wait 3");

            Assert.StartsWith("[DinoSelection_Scene]", Screen());
            Assert.Equal(1, GlobalVaribales.Instance.SelectedLevel);
        }

        [Theory]
        [InlineData(3)]
        [InlineData(22)]
        public void LevelTilesShowUnlockedUpToUnlockedLevel(int unlockedLevel)
        {
            TutorialDone(unlockedLevel);
            Play("wait 2", "tap Play", "wait 2");

            string screen = Screen();
            // Tiles 2 to 22 are checked; a tile is unlocked exactly when its number is at most the
            // unlocked level, so 22 unlocks every one.
            for (int level = 2; level <= 22; level++)
            {
                Assert.Contains("Level" + level + (level <= unlockedLevel ? " [Unlocked]" : " [Locked]"), screen);
            }
        }

        [Fact]
        public void LockedLevelTileDoesNothing()
        {
            TutorialDone(3);
            Play("wait 2", "tap Play", "wait 2", "tap Level4", "wait 3");

            // A locked tile neither changes scene nor stores its level.
            Assert.StartsWith("[MenuScene]", Screen());
            Assert.NotEqual(4, GlobalVaribales.Instance.SelectedLevel);
        }

        [Fact]
        public void SettingsPrivacyPolicyOpensOnlyOnline()
        {
            Play("wait 2", "tap Settings", "wait 2");

            string online = Play("tap PrivacyPolicy");
            Assert.Contains("OpenURL: http://games.example/privacypolicy.html", online);
            Assert.Contains("Analytics: Privacy Policy Clicked", online);

            // Once offline, the same tap produces no output at all: no link opened and no
            // analytics event.
            Application.internetReachability = NetworkReachability.NotReachable;
            Assert.Equal("", Play("tap PrivacyPolicy"));

            Play("tap CloseSettings", "wait 1");
            Assert.DoesNotContain("PrivacyPolicy", Screen());
        }

        [Fact]
        public void StoreShowsPricesAndTurnsOffWhatIsBought()
        {
            Play("wait 2", "tap Store", "wait 1");
            Assert.Contains("PriceNoAds: $2.99", Screen());
            Assert.Contains("PriceUnlockAll: $6.99", Screen());

            // Makes the next billing purchase succeed; without it a purchase ends as unpaid.
            BillingStore.PayNextPurchase();
            Play("tap BuyNoAds");

            Assert.True(Data.NoadsPurchased);
            // A bought item's button is shown off right after the purchase.
            Assert.Contains("BuyNoAds (off)", Screen());
        }

        /// <summary>
        /// Each owned item turns off its own button; Unlock All is off only when all 22 levels and
        /// all nine dinos are owned, and owning No Ads alone never turns it off.
        /// </summary>
        [Theory]
        [InlineData(true, 2, false, "BuyNoAds (off), BuyUnlockAllLevels, BuyUnlockAllDinos, BuyUnlockAll,")]
        [InlineData(false, 22, false, "BuyNoAds, BuyUnlockAllLevels (off), BuyUnlockAllDinos, BuyUnlockAll,")]
        [InlineData(false, 2, true, "BuyNoAds, BuyUnlockAllLevels, BuyUnlockAllDinos (off), BuyUnlockAll,")]
        [InlineData(false, 22, true, "BuyNoAds, BuyUnlockAllLevels (off), BuyUnlockAllDinos (off), BuyUnlockAll (off),")]
        public void StoreButtonsAreOffForWhatIsOwned(bool noAds, int unlockedLevel, bool allDinos, string storeButtons)
        {
            RestartWith(d =>
            {
                d.NoadsPurchased = noAds;
                d.UnlockedLevel = unlockedLevel;
                if (allDinos)
                {
                    // Nine 1s mark every dino unlocked.
                    d.DinoUnlockSystem = new() { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
                }
            });
            Play("wait 2", "tap Store", "wait 1");

            Assert.Contains(storeButtons, Screen());
            // The plain UnlockAllDinos entry, without the Buy prefix, is listed only while some
            // dino is still locked.
            Assert.Equal(!allDinos, Screen().Contains(", UnlockAllDinos,"));
        }

        [Fact]
        public void StoreOfflineSaysInternetNotAvailable()
        {
            Play("wait 2", "tap Store", "wait 1");
            // Reachability changes after the store is open, so it is checked at tap time.
            Application.internetReachability = NetworkReachability.NotReachable;

            string said = Play("tap BuyUnlockAllLevels");

            Assert.Contains("Toast: Internet Not Available", said);
            Assert.DoesNotContain("Billing:", said);
            // No billing call is made and the unlocked level stays at its default of 2.
            Assert.Equal(2, Data.UnlockedLevel);
        }

        [Fact]
        public void UnpaidPurchaseEndsInFailureToast()
        {
            Play("wait 2", "tap Shop", "wait 2");

            // No PayNextPurchase here, so billing reports the purchase unpaid and no cash is
            // added.
            string said = Play("tap BuyCash0");

            Assert.Contains("Toast: Purchase Failed: unpaid", said);
            Assert.Equal(0, Data.CashPref);
        }

        [Fact]
        public void ShopShowsPricesAndPaysVideoCash()
        {
            Play("wait 2", "tap Shop", "wait 2");
            Assert.Contains("Cash0Price: $0.99", Screen());
            Assert.Contains("Cash5Price: $19.99", Screen());

            // The video reward pays 1000 coins and the coin label updates at once.
            Play("tap WatchVideo");

            Assert.Equal(1000, Data.CashPref);
            Assert.Contains("Coins: 1000", Screen());
        }

        [Fact]
        public void GooglePlayGamesSignInLeaderboardsAndAchievements()
        {
            // A day 2 bonus reports an achievement as the menu starts.
            RestartWith(d =>
            {
                d.DailyBonusDayCount = 1;
                // A claim two days old with count 1 offers day 2.
                d.DailyBonusTime = DateTime.Now.AddDays(-2).ToString();
            });
            Play("wait 2", "tap Settings", "wait 2");

            Assert.Contains("Social: signed in", Play("tap GoogleSignIn"));
            Assert.Contains("Social: showing leaderboards", Play("tap Leaderboards"));
            // The achievement is reported at 100 percent when the achievements list is opened.
            Assert.Contains("YOUR_SMART_INVESTOR_ACHIEVEMENT_ID 100%", Play("tap Achievements"));
        }

        [Fact]
        public void RateMoreGamesPromoAndAnalytics()
        {
            Play("wait 2", "tap Settings", "wait 2");

            // One Play call with three taps returns their combined output, so all six checks read
            // the same string.
            string said = Play("tap RateUs", "tap MoreGames", "tap Promo");

            Assert.Contains("OpenURL: https://store.example.com/apps/details?id=com.example.dinosim", said);
            Assert.Contains("OpenURL: https://store.example.com/apps/developer?from=com.example.dinosim", said);
            Assert.Contains("Dialog: Enter Promo Code [Apply] [Cancel]", said);
            Assert.Contains("Analytics: Rate Us Clicked", said);
            Assert.Contains("Analytics: More Games Clicked", said);
            Assert.Contains("Analytics: Promo Clicked", said);
        }

        [Fact]
        public void SavedDataSurvivesRestart()
        {
            // Claims the welcome bonus, turns sound off, then opens the store for the paid level
            // unlock below.
            Play("wait 3", "tap ClaimWelcomeBonus", "tap Settings", "wait 2", "tap Sound", "tap Store", "wait 1");
            BillingStore.PayNextPurchase();
            Play("tap BuyUnlockAllLevels");

            Restart();
            // Settings and Play are tapped in turn so a single screen dump carries the sound state
            // and the level tiles.
            Play("wait 3", "tap Settings", "tap Play", "wait 2");

            string screen = Screen();
            Assert.Contains("Coins: 1000", screen);
            Assert.DoesNotContain("WelcomeBonus", screen);
            Assert.Contains("Sound [SoundOff]", screen);
            // The purchase made before the relaunch still unlocks level 22.
            Assert.Contains("Level22 [Unlocked]", screen);
        }

        /// <summary>
        /// Each product's reward: coins, no ads, help value, unlocked level and dino unlocks.
        /// </summary>
        [Theory]
        [InlineData("Shop", "BuyCash0", "10000 False 0 2 100000000")]
        [InlineData("Shop", "BuyCash1", "25000 False 0 2 100000000")]
        [InlineData("Shop", "BuyCash2", "50000 False 0 2 100000000")]
        [InlineData("Shop", "BuyCash3", "75000 False 0 2 100000000")]
        [InlineData("Shop", "BuyCash4", "100000 False 0 2 100000000")]
        [InlineData("Shop", "BuyCash5", "250000 False 0 2 100000000")]
        [InlineData("Store", "BuyNoAds", "0 True 0 2 100000000")]
        [InlineData("Store", "BuyUnlockAllLevels", "0 False 1 22 100000000")]
        [InlineData("Store", "BuyUnlockAllDinos", "0 False 0 2 111111111")]
        [InlineData("Store", "BuyUnlockAll", "0 False 1 22 111111111")]
        public void EachProductGrantsItsReward(string page, string button, string expected)
        {
            // The menu gets its wait before payment is armed, so the paid purchase is the tap on
            // the product.
            Play("wait 2");
            BillingStore.PayNextPurchase();
            Play("tap " + page, "wait 2", "tap " + button);

            // Fields are cash, no-ads flag, help value, unlocked level and the dino unlock list
            // joined without separators; defaults read 0 False 0 2 100000000, and full unlocks set
            // all nine digits to 1.
            Assert.Equal(expected, $"{Data.CashPref} {Data.NoadsPurchased} {Data.HelpValue} {Data.UnlockedLevel} {string.Join("", Data.DinoUnlockSystem)}");
        }
    }
}
