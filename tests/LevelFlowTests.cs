/*
 * Plays whole levels to their end pages. StartLevel reaches the mission page, and CompleteMission
 * counts every target through Kill, so no unit has to be reached. FailLevel runs the clock out
 * through TimeLeft, which reads and writes LevelTimeManager's TargetTime directly. The tests then
 * read the printed pages and the save data (cash, unlocked level, fail count, help value) to check
 * rewards, unlocks, revives, offers and the tutorial. Connectivity is set through
 * Application.internetReachability, and BillingStore.PayNextPurchase arms a purchase before the
 * tap that needs it.
 */
using System.Linq;
using DinosaurSim2019;
using Services;
using UnityEngine;
using Xunit;
using T = DinosaurSim2019.LevelManagerHandler.TargetTypes;

namespace DinoSim.Tests
{
    /// <summary>
    /// The level's flow: mission progress, level complete, revive and fail, pause, the tutorial,
    /// survival levels and the FPS display, then the rules they rest on.
    /// </summary>
    public class LevelFlowTests : GameTest
    {
        /// <summary>
        /// Setting this to 0.1 ends the level's countdown within the next wait.
        /// </summary>
        static float TimeLeft
        {
            get => LevelTimeManager.Instance.TargetTime;
            set => LevelTimeManager.Instance.TargetTime = value;
        }

        /// <summary>
        /// Starts the mission, meets every target of the level's data and waits for the end page (2 s later).
        /// </summary>
        void CompleteMission()
        {
            Play("tap StartMission", "wait 1");
            LevelManagerHandler.LevelDetails level = LevelManagerHandler.instance.LevelDetail[GlobalVaribales.Instance.LevelPrefabIndex];
            // The order is humans, vehicles, soldiers, tanks, jeeps, so the cast (T)type at index
            // i picks the matching target type.
            int[] counts = { level.HumansCount, level.VehiclesCount, level.ArmysCount, level.TanksCount, level.JeepsCount };
            for (int type = 0; type < counts.Length; type++)
            {
                Kill(Enumerable.Repeat((T)type, counts[type]).ToArray());
            }
            // The end page appears 2 s after the last target, so the 3 s wait covers it.
            Play("wait 3");
        }

        /// <summary>
        /// Runs the level's time out and, online, declines the revive.
        /// </summary>
        void FailLevel()
        {
            TimeLeft = 0.1f;
            Play("wait 1");
            // Offline, no revive is offered, so there is no NoThanks button to tap.
            if (PluginManager.Instance.isInternetAvailable)
            {
                Play("tap NoThanks", "wait 1");
            }
        }

        [Fact]
        public void MissionProgress_PanelCountsScorePopsUpLevelCompletes()
        {
            // Level 3 asks for 3 humans and 2 vehicles.
            StartLevel(3);
            Assert.Contains("MissionGoal0: Kill 3 Humans", Screen());
            Assert.Contains("MissionGoal1: Destroy 2 Vehicles", Screen());

            Play("tap StartMission", "wait 1");
            Kill(T.Humans);
            Assert.Contains("Mission0: 1/3", Screen());
            // Each human adds a +100 popup.
            Assert.Contains("ScorePopup: +100", Screen());

            // A human past the target leaves its row completed.
            Kill(T.Humans, T.Humans, T.Humans);
            Assert.Equal("Completed", MissionPanal.Instance.MissionTextOnPage[0].text);
            Kill(T.Vehicles, T.Vehicles);
            Play("wait 1");
            Assert.Contains("Mission1: 2/2", Screen());
            Assert.DoesNotContain("Title: Free Cash", Screen());
            // The free cash page comes 2 s after completion: it is absent after 1 s and present
            // after 2.5 s.
            Play("wait 1.5");
            Assert.Contains("Title: Free Cash", Screen());
        }

        [Fact]
        public void LevelComplete_FreeCashThenRewardUnlockDoubleShareAndNext()
        {
            StartLevel(3);
            CompleteMission();
            // Free cash plays a rewarded video and grants 500.
            Assert.Contains("Ads: rewarded video shown", Play("tap ClaimFreeCash"));
            Assert.Equal(500, Data.CashPref);

            Play("tap Continue", "wait 1");
            string screen = Screen();
            // A score of 400 is 3 humans at 100 plus 2 cars at 50. The 1400 reward takes cash to
            // 1900, and level 4 opens.
            Assert.Contains("Score: 400", screen);
            Assert.Contains("Reward: 1400", screen);
            Assert.Equal(1900, Data.CashPref);
            Assert.Equal(4, Data.UnlockedLevel);

            // Doubling adds the reward again, 1900 + 1400 = 3300, and turns the button off.
            Play("tap DoubleReward");
            Assert.Equal(3300, Data.CashPref);
            Assert.Contains("DoubleReward (off)", Screen());
            Assert.Contains("Facebook: shared", Play("tap Share"));
            Assert.Contains("Share sheet (WHATSAPP)", Play("tap WhatsApp"));
            BillingStore.PayNextPurchase();
            Play("tap UnlockAllDinos");
            Assert.All(Data.DinoUnlockSystem, d => Assert.Equal(1, d));

            // Level 3 is the server's first rate level.
            Play("tap Next", "wait 1");
            Assert.Contains("RateMessage: Enjoying the rampage? Rate us 5 stars!", Screen());
            Play("tap CloseRate", "wait 4");
            Assert.StartsWith("[MenuScene]", Screen());
        }

        [Fact]
        public void TimeOutOrDeath_ReviveOnceThenFailPageAndOffers()
        {
            // 600 coins pay the 500 revive and leave 100.
            Data.CashPref = 600;
            StartLevel(3);
            Play("tap StartMission", "wait 1");
            TimeLeft = 0.1f;
            Play("wait 1");
            Assert.Contains("buttons: ReviveWithCash, ReviveVideo, NoThanks", Screen());
            Play("tap ReviveWithCash", "wait 0.5");
            Assert.Equal(100, Data.CashPref);
            Assert.Contains("Timer: 0:44", Screen());

            // The second end is a death; the revive is already spent, so the fail page shows right
            // away, and the special dino offer follows 2 s later.
            PlayerController.Instance.DecreasePlayerHealth(1000);
            Play("wait 3");
            Assert.Contains("buttons: UnlockAllLevels, Retry, Home, DinoSelection", Screen());
            Play("wait 2");
            Assert.Contains("SpecialDinoPrice: $2.99", Screen());
            BillingStore.PayNextPurchase();
            // After the offer is closed, buying all levels sets UnlockedLevel to 22.
            Play("tap CloseSpecialDino", "tap UnlockAllLevels");
            Assert.Equal(22, Data.UnlockedLevel);

            // Returns to the level through dino selection and fails again; the UnlockAllLevels
            // button is gone now that all levels are owned.
            Play("tap DinoSelection", "wait 4", "tap Select", "wait 4", "tap StartMission");
            FailLevel();
            Assert.Contains("buttons: Retry, Home, DinoSelection", Screen());
            Play("tap Retry", "wait 4", "tap StartMission");
            FailLevel();
            // After this further fail, the special offer page appears.
            Play("wait 3");
            Assert.Contains("Title: Special offer", Screen());
            Play("tap Home", "wait 4");
            Assert.StartsWith("[MenuScene]", Screen());
        }

        [Fact]
        public void PauseStopsTimeAndResumeGoesOn()
        {
            StartLevel(3);
            Play("tap StartMission", "wait 1", "tap Pause");
            // Pause freezes TargetTime; after Resume and 1 s it is one second lower, to one
            // decimal.
            float left = TimeLeft;
            Play("wait 3");
            Assert.Contains("Title: Paused", Screen());
            Assert.Equal(left, TimeLeft);
            // The sound toggle saves 0 to SoundPref, and AudioListener.pause stays set after
            // Resume.
            Play("tap Sound");
            Assert.Contains("Sound [SoundOff]", Screen());
            Assert.Equal(0, Data.SoundPref);

            Play("tap Resume", "wait 1");
            Assert.Equal(left - 1, TimeLeft, 1);
            Assert.Contains("buttons: Pause", Screen());
            // Sound turned off while paused stays off in play.
            Assert.True(AudioListener.pause);
        }

        [Fact]
        public void Tutorial_ThrowCrushThenEatThenComplete()
        {
            // With a fresh save the tutorial runs: level 1 teaches throw and then crush, then
            // loads the Egypt theme level for eating.
            Play("wait 3", "tap Play", "wait 3", "tap Select", "wait 4", "tap StartMission", "wait 1");
            Assert.Contains("Help: Throw the car", Screen());
            Play("tap Throw", "wait 8");
            Assert.Contains("Help: Crush the car", Screen());
            Play("tap Crash", "wait 8");
            Assert.StartsWith("[Egypt_Theme]", Screen());
            Assert.Contains("Help: Find a human to eat", Screen());

            // The eat step comes 10 s into the second tutorial level.
            Play("tap StartMission", "wait 10");
            Assert.Contains("Help: Eat the human now", Screen());
            Play("axis Vertical 1", "wait 2", "axis Vertical 0", "wait 5");
            Assert.Contains("Title: Tutorial Completed", Screen());
            Assert.Equal(1, Data.HelpValue);
            // Completion sets HelpValue to 1 and opens levels up to 3.
            Assert.Equal(3, Data.UnlockedLevel);
            Play("tap Continue", "wait 4");
            Assert.StartsWith("[MenuScene]", Screen());
        }

        [Fact]
        public void SurvivalLevel_RandomEnemiesCompleteWhenTimeRunsOut()
        {
            StartLevel(12);
            // Level 12 is a survival level with a timed goal.
            Assert.Contains("SurviveGoal: Survive for 90 Secounds", Screen());
            Play("tap StartMission", "wait 4");
            // Every active enemy across all AI pools is a soldier or a jeep.
            string[] enemies = TargetManager.Instance.AllAIPrefabs.SelectMany(pool => pool)
                .Where(g => g.activeSelf).Select(g => g.name).ToArray();
            Assert.NotEmpty(enemies);
            Assert.All(enemies, e => Assert.Contains(e, new[] { "Soldier(Clone)", "Jeep(Clone)" }));

            TimeLeft = 0.1f;
            // Running out the time completes a survival level: the reward is 10000 and level 13
            // opens.
            Play("wait 1", "tap Continue", "wait 1");
            Assert.Contains("Reward: 10000", Screen());
            Assert.Equal(13, Data.UnlockedLevel);
        }

        [Fact]
        public void SurvivalLevel_DeadDinoFailsAndTheTimerStops()
        {
            StartLevel(12);
            Play("tap StartMission", "wait 1");
            // The first death is revived by video; the second fails the level because a run gets
            // only one revive.
            PlayerController.Instance.DecreasePlayerHealth(1000);
            Play("wait 3", "tap ReviveVideo", "wait 1");
            PlayerController.Instance.DecreasePlayerHealth(1000);
            Play("wait 3");
            Assert.Contains("Title: Level Failed", Screen());

            // The clock reaching zero after a fail does not turn into a completion: there is no
            // free cash, no coins and level 12 stays the highest.
            TimeLeft = 0.1f;
            Play("wait 1");
            Assert.Contains("Title: Level Failed", Screen());
            Assert.DoesNotContain("Free Cash", Screen());
            Assert.Equal(0, Data.CashPref);
            Assert.Equal(12, Data.UnlockedLevel);
        }

        [Fact]
        public void LevelComplete_EnemiesStopFighting()
        {
            StartLevel(4);
            CompleteMission();
            PlayerController dino = PlayerController.Instance;
            float health = dino.Health;
            // A soldier placed 10 ahead after completion must not harm the dino over 8 s.
            Object.FindObjectOfType<Army>().transform.position = dino.transform.position + new Vector3(0, 0, 10);
            Play("wait 8");
            Assert.Equal(health, dino.Health);
            Assert.Contains("Title: Free Cash", Screen());
        }

        [Fact]
        public void FpsDisplay_ShowsFrameTimeAndFpsAlsoWhilePaused()
        {
            // The menu label shows fps only, while a level shows frame time and fps: 20.0 ms at 50
            // fps. Pausing keeps the level format and Home brings back the short one.
            Play("wait 1");
            Assert.Contains("label: 50 fps", Screen());
            StartLevel(3);
            Assert.Contains("label: 20.0 ms (50 fps)", Screen());
            Play("tap StartMission", "tap Pause", "wait 1");
            Assert.Contains("label: 20.0 ms (50 fps)", Screen());
            Play("tap Home", "wait 4");
            Assert.Contains("label: 50 fps", Screen());
        }

        [Theory]
        [InlineData(2, 2, true, 100, 3, "Level3 [Unlocked]")]
        [InlineData(5, 9, false, 3600, 9, "ShareMessage: Share the rampage with your friends!")]
        public void LevelReward_ScorePlusBonus_UnlockOnlyFromHighestLevel(int level, int unlocked, bool online, int reward,
            int unlockedAfter, string next)
        {
            // StartLevel opens up to the higher of the level and this value, so case 1 has level 2
            // as the highest, which unlocks 3. Case 2 plays level 5 below 9, so 9 is kept.
            Data.UnlockedLevel = unlocked;
            StartLevel(level);
            if (!online)
            {
                Application.internetReachability = NetworkReachability.NotReachable;
            }
            CompleteMission();
            // Offline, the free cash page is skipped and the reward page is already showing.
            if (online)
            {
                Play("tap Continue", "wait 1");
            }
            Assert.Contains("Reward: " + reward, Screen());
            Assert.Equal(reward, Data.CashPref);
            Assert.Equal(unlockedAfter, Data.UnlockedLevel);

            // Level 2 is on neither server list: Next opens the menu's level selection.
            Play("tap Next", "wait 5");
            Assert.Contains(next, Screen());
        }

        [Fact]
        public void Revive_NotOfflineAndOnlyOncePerRun()
        {
            // An offline fail goes straight to Level Failed with no revive.
            StartLevel(3);
            Play("tap StartMission");
            Application.internetReachability = NetworkReachability.NotReachable;
            FailLevel();
            Assert.Contains("Title: Level Failed", Screen());

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Play("tap Retry", "wait 4", "tap StartMission");
            // Back online, a death is revived by video. The later time-out then fails with no
            // revive offered, one revive per run.
            PlayerController.Instance.DecreasePlayerHealth(1000);
            Play("wait 3", "tap ReviveVideo");
            TimeLeft = 0.1f;
            Play("wait 1");
            Assert.Contains("Title: Level Failed", Screen());
            Assert.DoesNotContain("Revive", Screen());
        }

        [Fact]
        public void Revive_OfferedAgainAfterRetry()
        {
            StartLevel(3);
            Play("tap StartMission", "wait 1");
            TimeLeft = 0.1f;
            // Revive, pause and Retry: the new run offers the revive again.
            Play("wait 1", "tap ReviveVideo", "tap Pause", "tap Retry", "wait 4", "tap StartMission", "wait 1");
            TimeLeft = 0.1f;
            Play("wait 1");
            Assert.Contains("buttons: ReviveWithCash, ReviveVideo, NoThanks", Screen());
        }

        [Fact]
        public void ReviveWithCash_Needs500Coins_KeepsTimeAboveHalf()
        {
            // 499 is one short of 500: a toast shows, cash is kept and the button remains.
            Data.CashPref = 499;
            StartLevel(3);
            Play("tap StartMission", "wait 1");
            PlayerController.Instance.DecreasePlayerHealth(1000);
            Play("wait 3");
            Assert.Contains("Toast: Insuffcient Cash", Play("tap ReviveWithCash"));
            Assert.Equal(499, Data.CashPref);
            Assert.Contains("ReviveWithCash", Screen());

            Data.CashPref = 500;
            Play("tap ReviveWithCash");
            Assert.Equal(0, Data.CashPref);
            // After the cash revive, 87 s are left, health is 75 and play resumes.
            Assert.Equal(87, TimeLeft, 0);
            Assert.Equal(75, PlayerController.Instance.Health);
            Assert.Contains("buttons: Pause", Screen());
        }

        [Theory]
        [InlineData(3, true, false, true, "UnlockAllDinosPrice: $4.99", 0)]
        [InlineData(3, true, true, true, null, 0)]
        [InlineData(1, false, true, true, null, 1)]
        [InlineData(3, false, false, false, null, 2)]
        public void FailOffers_ThirdFailDiscountOnUnowned_ElseSixthDino_NotOffline(int fails, bool ownAdsAndLevels,
            bool ownDinos, bool online, string offer, int count)
        {
            // The flags set up the four cases. With three online fails, a player who owns ads and
            // levels but not all dinos gets the dinos discount and the count resets to 0. If all
            // dinos are owned, no offer shows. A single fail gives count 1. An offline third fail
            // leaves the count at 2 and shows nothing.
            Data.NoadsPurchased = ownAdsAndLevels;
            Data.UnlockedLevel = ownAdsAndLevels ? 22 : 3;
            for (int i = 0; i < Data.DinoUnlockSystem.Count; i++)
            {
                // When ownDinos is false, each dino keeps its current value.
                Data.DinoUnlockSystem[i] = ownDinos ? 1 : Data.DinoUnlockSystem[i];
            }
            StartLevel(3);
            for (int i = 1; i <= fails; i++)
            {
                Play("tap StartMission");
                // Only the last fail happens offline, so the earlier ones count online.
                if (i == fails && !online)
                {
                    Application.internetReachability = NetworkReachability.NotReachable;
                }
                FailLevel();
                if (i < fails)
                {
                    // Retry comes between fails but not after the last one, so its page stays up.
                    Play("tap Retry", "wait 4");
                }
            }
            Play("wait 3");

            string screen = Screen();
            Assert.Equal(count, GlobalVaribales.Instance.LevelFailCount);
            if (offer == null)
            {
                Assert.DoesNotContain("Title: Special", screen);
            }
            else
            {
                Assert.Contains(offer, screen);
                // On this page the dinos offer shows without a no-ads price.
                Assert.DoesNotContain("NoAdsPrice", screen);
            }
        }

        [Fact]
        public void TutorialHelp_RetryRestartsLevel1_EatWaitsForItsStep()
        {
            // Retried after the throw, with no car in reach.
            Play("wait 3", "tap Play", "wait 3", "tap Select", "wait 4", "tap StartMission", "wait 1", "tap Throw", "wait 3");
            // A throw with no car in reach makes the help ask for a car. The retry restarts level
            // 1 at the throw step.
            Assert.Contains("Help: Walk to a car", Screen());
            FailLevel();
            Play("tap Retry", "wait 4", "tap StartMission", "wait 1");
            Assert.Contains("Help: Throw the car", Screen());

            // A human in reach is eaten only at the eat step, 10 s into level 2.
            Play("tap Throw", "wait 8", "tap Crash", "wait 5", "tap StartMission", "axis Vertical 1", "wait 2",
                "axis Vertical 0");
            // Polls for up to 5 s until the dino grabs a human. The help stays on the find step
            // and row 0 stays 0/1 until the eat step.
            for (int i = 0; i < 10 && !PlayerController.Instance._ObjectCrash.Object; i++)
            {
                Play("wait 0.5");
            }
            Assert.NotNull(PlayerController.Instance._ObjectCrash.Object);
            Assert.Contains("Help: Find a human to eat", Screen());
            Assert.Contains("Mission0: 0/1", Screen());
            // 15 s covers the eat step and the completion page.
            Play("wait 15");
            Assert.Contains("Title: Tutorial Completed", Screen());
        }
    }
}
