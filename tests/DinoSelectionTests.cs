/*
 * Drives the dino selection screen with typed commands from the GameTest base, then checks the
 * printed Screen text alongside the save data in Data. Enter reaches the screen in one of two
 * ways: directly from Play while the tutorial is pending, or through a level tile once it is done.
 * Show then steps Next from the first dino to the requested one. DinoUnlockSystem is indexed from
 * zero while dinos are numbered from one, so dino n lives at index n - 1 throughout. The first
 * tests cover browsing, buying, unlocking and starting a level. The later ones pin the rules:
 * prices, the Next/Prev bounds, achievement reports, the countdown, when the discount popup stays
 * shut and which theme scene each level loads.
 */
using System;
using System.Linq;
using Services;
using UnityEngine;
using Xunit;

namespace DinoSim.Tests
{
    /// <summary>
    /// Dino selection: browsing, unlocking, the discount popup and starting a level.
    /// </summary>
    public class DinoSelectionTests : GameTest
    {
        // With the tutorial pending Play goes straight to dino selection; else through the level tile.
        string Enter(int level = 0)
        {
            // Level 0 taps no level tile; for example, Enter(3) plays "tap Level3" between "tap
            // Play" and the final wait.
            return level == 0
                ? Play("wait 3", "tap Play", "wait 3")
                : Play("wait 3", "tap Play", "tap Level" + level, "wait 3");
        }

        /// <summary>
        /// Starts from the first dino shown after Enter, so Show(1) taps Next zero times and
        /// Show(3) taps it twice.
        /// </summary>
        string Show(int dino)
        {
            Enter();
            // Play clears the captured output before it runs, so only what the Next taps printed
            // is returned and Enter's output is dropped.
            return Play(Enumerable.Repeat("tap Next", dino - 1).ToArray());
        }

        [Fact]
        public void BrowseDinos_BoardShowsEachDino()
        {
            Enter();
            // With a fresh save folder the screen opens on Rex.
            Assert.Contains("DinoName: Rex", Screen());
            Play("tap Next", "wait 3");
            string screen = Screen();
            // Each line is matched as a substring of the whole printed screen, so their order on
            // the board does not matter.
            foreach (string line in new[] { "DinoName: Raptor", "DinoCost: 0", "Attack: 47", "Life: 56", "Speed: 67",
                "Details: Small, quick and always hungry." })
            {
                Assert.Contains(line, screen);
            }
            // Showing the second dino moves the main camera onto the second stand; the 0.1 margin
            // allows for float drift.
            Assert.True(Vector3.Distance(GameObject.Find("Main Camera").transform.position,
                GameObject.Find("Stand2").transform.position) < 0.1f);
            // Next followed by Prev must land back on the same dino.
            Play("tap Next", "tap Prev");
            Assert.Contains("DinoName: Raptor", Screen());
        }

        [Fact]
        public void BuyDino_WithCoins_ElseShopOpens()
        {
            // 30000 covers dino 3's price of 10000 and leaves 20000, which is not enough for dino
            // 4.
            Data.CashPref = 30000;
            Show(3);
            Play("tap Buy");
            // Index 2 is dino 3, and 1 marks it as owned.
            Assert.Equal(1, Data.DinoUnlockSystem[2]);
            Assert.Contains("Cash: 20000", Screen());
            // Once the dino is owned, the button row starts with Select instead of Buy.
            Assert.Contains("buttons: Select,", Screen());
            // With 20000 coins dino 4 cannot be bought, so lock and cash stay as they were and the
            // shop page with real-money prices opens.
            Play("tap Next", "tap Buy", "wait 1");
            Assert.Equal(0, Data.DinoUnlockSystem[3]);
            Assert.Equal(20000, Data.CashPref);
            Assert.Contains("Price0: $0.99", Screen());
        }

        [Theory]
        [InlineData(2, "wait 6")]
        [InlineData(2, "tap Share")]
        [InlineData(2, "tap BuyDino2")]
        [InlineData(6, "tap BuyDino6")]
        public void Dino2And6_UnlockByCountdownShareOrPurchase(int dino, string unlock)
        {
            // The countdown is set to end 5 s from now, so "wait 6" outlasts it by a second.
            if (unlock == "wait 6")
            {
                // Stored as text through DateTime.ToString, so it must parse back in the same
                // local format.
                Data.TimerVehicleUnlock = DateTime.Now.AddSeconds(5).ToString();
            }
            // Makes the next store purchase pay, which the BuyDino cases rely on.
            BillingStore.PayNextPurchase();
            Show(dino);
            // Checks that the dino starts locked, so the later 1 proves the unlock path itself
            // worked.
            Assert.Equal(0, Data.DinoUnlockSystem[dino - 1]);
            Play(unlock);
            Assert.Equal(1, Data.DinoUnlockSystem[dino - 1]);
            Assert.Contains("buttons: Select,", Screen());
        }

        [Fact]
        public void DiscountPopup_EveryThirdVisit_AndBuyIt()
        {
            // With the tutorial done, Enter(3) goes through the Level3 tile as a player would.
            TutorialDone();
            bool[] shown = new bool[4];
            // The popup must show on visits 0 and 3 but not on 1 or 2: three entries pass between
            // showings.
            for (int visit = 0; visit < 4; visit++)
            {
                Enter(3);
                Play("wait 3");
                shown[visit] = Screen().Contains("BuyDiscount");
                if (visit < 3)
                {
                    // Home takes the player back to the menu for the next entry; this is skipped
                    // after the last visit so the popup stays up for the purchase.
                    Play("tap Home", "wait 3");
                }
            }
            Assert.Equal(new[] { true, false, false, true }, shown);
            Assert.Contains("NewPrice: $3.49", Screen());
            BillingStore.PayNextPurchase();
            Play("tap BuyDiscount");
            // The discount bundle both unlocks every dino and opens all levels up to 22.
            Assert.True(GameDataHandler.Instance.CheckAllDinosUnlocked);
            Assert.Equal(22, Data.UnlockedLevel);
        }

        [Fact]
        public void SelectDino_LoadsTheme_HomeGoesToLevelSelection_FreeCashVideo()
        {
            TutorialDone();
            // Index 1 is dino 2; owning it makes Select available after a single Next.
            Data.DinoUnlockSystem[1] = 1;
            Enter(3);
            // The free cash video grants 500 coins, starting from none.
            Play("tap FreeCash");
            Assert.Equal(500, Data.CashPref);
            Play("tap Home", "wait 3");
            // Home from dino selection returns to MenuScene with the level tiles showing.
            Assert.StartsWith("[MenuScene]", Screen());
            Assert.Contains("Level3", Screen());
            Play("tap Level3", "wait 3", "tap Next", "tap Select");
            // Reading the screen half a second in catches the loading page before the 3 s load
            // finishes.
            Assert.Contains("Loading", Play("wait 0.5", "screen"));
            Play("wait 3");
            Assert.StartsWith("[Sea_Theme]", Screen());
            // Both the runtime selection and the saved LastSelectedDinosaur hold the one-based
            // number 2.
            Assert.Equal(2, GlobalVaribales.Instance.SelectedDino);
            Assert.Equal(2, Data.LastSelectedDinosaur);
        }

        // Rules

        [Theory]
        [InlineData(3, 10000, true)]
        [InlineData(4, 24999, false)]
        public void Buy_NeedsThePrice_DeductsIt(int dino, int coins, bool bought)
        {
            // Case 3: 10000 pays exactly for dino 3 and leaves 0. Case 4: 24999 falls short of
            // dino 4's price, so the coins and the lock are unchanged.
            Data.CashPref = coins;
            Show(dino);
            Play("tap Buy");
            Assert.Equal(bought ? 1 : 0, Data.DinoUnlockSystem[dino - 1]);
            Assert.Equal(bought ? 0 : coins, Data.CashPref);
        }

        [Fact]
        public void NextPrev_StayWithinDinos1To9()
        {
            Enter();
            // Prev on the first dino stays on Rex instead of wrapping round to the last one.
            Play("tap Prev");
            Assert.Contains("DinoName: Rex", Screen());
            // Ten Next taps from dino 1 would pass dino 9. The screen must stop at the ninth dino,
            // costing 200000, without any script throwing.
            Play(Enumerable.Repeat("tap Next", 10).ToArray());
            Assert.Contains("DinoName: Mecha Rex", Screen());
            Assert.Contains("DinoCost: 200000", Screen());
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Achievements_5thAnd7thDino_ReportedWhenBothUnlocked()
        {
            // Indices 4 and 6 are dinos 5 and 7. They are unlocked before Enter so that entering
            // the screen reports both achievements, while the all-dinos one stays unreported
            // because other dinos are still locked.
            Data.DinoUnlockSystem[4] = 1;
            Data.DinoUnlockSystem[6] = 1;
            Enter();
            var ids = Social.Reports.Select(r => r.id).ToList();
            Assert.Contains("ACHIEVEMENT_ID_PLACEHOLDER_5TH_DINO", ids);
            Assert.Contains("ACHIEVEMENT_ID_PLACEHOLDER_7TH_DINO", ids);
            Assert.DoesNotContain("ACHIEVEMENT_ID_PLACEHOLDER_ALL_DINOS", ids);
        }

        [Fact]
        public void Dino2Countdown_RunsFromServerHours_UnpaidOrOfflineKeepsLocked()
        {
            // A server value of 2 gives a two-hour countdown; about a second later the timer reads
            // 01:59:5x.
            ServerDataHandler.Instance.BaseData.Vehicle2UnlockTime = 2;
            // Both outputs are joined because Play returns only what its own commands printed.
            string printed = Show(2) + Play("wait 1", "tap BuyDino2");
            Assert.Contains("Timer: 01:59:5", Screen());
            // No purchase was armed, so the buy fails as unpaid.
            Assert.Contains("Toast: Purchase Failed: unpaid", printed);
            // After Restart on the same save folder, and with the game offline, both the buy and
            // the share show their own no-internet toast.
            Restart();
            Application.internetReachability = NetworkReachability.NotReachable;
            printed = Show(2) + Play("wait 1", "tap BuyDino2", "tap Share");
            Assert.Contains("Timer: 01:59:", Screen());
            Assert.Contains("Toast: No Internet", printed);
            Assert.Contains("Toast: Internet Not Available", printed);
            // None of the attempts unlocked dino 2, at index 1.
            Assert.Equal(0, Data.DinoUnlockSystem[1]);
        }

        [Theory]
        [InlineData("offline")]
        [InlineData("discount off")]
        [InlineData("all dinos owned")]
        public void DiscountPopup_StaysClosed(string when)
        {
            // Each case removes one condition the popup needs: a connection, the server's discount
            // flag, or a dino left to sell.
            if (when == "offline")
            {
                Application.internetReachability = NetworkReachability.NotReachable;
            }
            else if (when == "discount off")
            {
                ServerDataHandler.Instance.CommonData.Discount.isAvailable = false;
            }
            else
            {
                GlobalVaribales.Instance.UnlockAllDinos();
            }
            // The tutorial is pending here, so Enter takes the direct route from Play.
            Enter();
            Play("wait 3");
            Assert.DoesNotContain("BuyDiscount", Screen());
        }

        [Theory]
        [InlineData(4, "City_Theme")]
        [InlineData(2, "Egypt_Theme")]
        [InlineData(3, "Sea_Theme")]
        public void Select_LoadsTheLevelsThemeScene(int level, string scene)
        {
            // TutorialDone(level) opens every level up to this one, so its tile can be tapped.
            TutorialDone(level);
            Enter(level);
            // Select without any Next picks the first dino shown.
            Play("tap Select", "wait 3");
            Assert.StartsWith("[" + scene + "]", Screen());
            // SelectedLevel holds the one-based level number, the same number the tile carries.
            Assert.Equal(level, GlobalVaribales.Instance.SelectedLevel);
        }
    }
}
