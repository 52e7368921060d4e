/*
 * Handles the level-complete screen. It unlocks the next level when the highest unlocked one was
 * just beaten, pays out the score plus a per-level bonus, reports achievements, and routes the
 * Next button to the next level, a rate or share popup, or the menu. Other buttons start sharing,
 * rewarded ads and a purchase. RewardSuccess runs when a rewarded ad pays out, and grants the same
 * payout a second time.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

namespace DinosaurSim2019
{
    public class LevelComplete : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it refers to the live screen only.
        /// </summary>
        public static LevelComplete Instance;
        [SerializeField]
        Text ScoreText;
        [SerializeField]
        Text RewardText;
        [SerializeField]
        GameObject UnlockAllDinosButton;
        [SerializeField]
        Button RewardButton;
        void Awake()
        {
            Instance = this;
        }
        void OnDestroy()
        {
            Instance = null;
        }
        public void OnLevelComplete()
        {


            int unlockedLevel = GameDataHandler.Instance.GameData.UnlockedLevel;
            GlobalVaribales.Instance.LevelFailCount = 0;
            // Unlocks only when the level just won is the highest unlocked one; replaying an
            // earlier level changes nothing.
            if (GlobalVaribales.Instance.SelectedLevel == unlockedLevel)
            {
                // Checked before the increment, so it compares the level count as it was before
                // this win.
                if (GameDataHandler.Instance.GameData.UnlockedLevel >= 22)
                {
                    GooglePlayGamesHandler.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100);
                }
                GameDataHandler.Instance.GameData.UnlockedLevel = unlockedLevel + 1;
            }
            ScoreText.text = GlobalVaribales.Instance.Score.ToString();
            RewardText.text = ((GlobalVaribales.Instance.Score) + ReturnLevelScore).ToString();
            // Example: score 2500 on level 5 pays 2500 + 3000 = 5500.
            GlobalVaribales.Instance.AddCash((GlobalVaribales.Instance.Score + ReturnLevelScore), true);
            if (GameDataHandler.Instance.CheckAllDinosUnlocked)
            {
                UnlockAllDinosButton.SetActive(false);
            }
            GameManagerHandler.Instance.CoinsPanal.SetActive(true);
            switch (GlobalVaribales.Instance.SelectedLevel)
            {
                case 7:
                    GooglePlayGamesHandler.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100);
                    break;
                case 12:
                    GooglePlayGamesHandler.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_3", 100);
                    break;
            }
        }

        /// <summary>
        /// Bonus of 1000 for each level above 2. Level 5 gives 3000, level 2 gives 0.
        /// </summary>
        int ReturnLevelScore
        {
            get
            {
                return (GlobalVaribales.Instance.SelectedLevel - 2) * 1000;
            }
        }
        public void Next()
        {
            // On level 1 with help available, play continues straight into level 2 through the
            // loading scene.
            if (GlobalVaribales.Instance.SelectedLevel == 1 && GlobalVaribales.Instance.IsHelpAvailable)
            {
                GlobalVaribales.Instance.SelectedLevel = 2;
                GlobalVaribales.NextSceneToLoad = GlobalVaribales.Instance.ReturnGamePlayScene;
                SceneManager.LoadScene(SceneNames.Loading);
            }
            else if (ServerDataHandler.Instance.BaseData.RatePopUp.levelNumbers.Contains(GlobalVaribales.Instance.SelectedLevel - 2))
            {
                UIHandler.Instance.LevelCompletePage(false);
                UIHandler.Instance.RatePage(true);
            }
            else if (ServerDataHandler.Instance.BaseData.SharePopUp.levelNumbers.Contains(GlobalVaribales.Instance.SelectedLevel - 2))
            {
                UIHandler.Instance.LevelCompletePage(false);
                UIHandler.Instance.SharePage(true);
            }
            else
            {
                GlobalVaribales.Instance.OpenLevelSelection = true;
                GlobalVaribales.NextSceneToLoad = SceneNames.Menu;
                SceneManager.LoadScene(SceneNames.Loading);
            }
            // Runs after every branch, so the coins panel closes however Next is resolved.
            GameManagerHandler.Instance.CoinsPanal.SetActive(false);
        }
        public void Share()
        {
            FacebookHandler_CaltaVo.Instance.Login(FacebookHandler_CaltaVo.SignIn.SHARE);
        }
        public void WatsupShare()
        {
            PluginManager.Instance.NativeShare(NativeShare.WHATSAPP);
        }
        public void FreeCash()
        {
            PluginManager.Instance.ShowRewardedVideoAd(0, RewardType_CaltaVo.FreeCash);
        }
        public void BuyUnlockAllDinos()
        {
            // Buys the product at index 8 of the in-app product list.
            InappPurchaseHandler.Instance.PurchaseProduct(InappPurchaseHandler.Instance.InAppProducts[8].ProductID);
        }
        public void RewardButtonClick()
        {
            PluginManager.Instance.ShowRewardedVideoAd(0, RewardType_CaltaVo.DoubleReward);
        }
        public void RewardSuccess()
        {
            Debug.Log("RewardSuccess");
            // Pays the same amount as OnLevelComplete again, and disabling the button allows only
            // one extra payout per screen.
            GlobalVaribales.Instance.AddCash((GlobalVaribales.Instance.Score + ReturnLevelScore), false);
            RewardButton.interactable = false;
        }
    }
}
