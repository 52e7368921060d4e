using Services;
using UnityEngine;

/// <summary>
/// The game's single entry to the phone: connectivity, toasts, ads, store pages, sharing and
/// dialogs. Its root object holds all the managers and survives scene loads.
/// </summary>
public class PluginManager : MonoBehaviour
{
    #region Initialize Instance
    public static PluginManager Instance;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(transform.root.gameObject);
    }
    #endregion

    public bool isInternetAvailable
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    /// <summary>
    /// The game's page in the store, also the link that shares send.
    /// </summary>
    public static string StorePageUrl
    {
        get
        {
            return "https://store.example.com/apps/details?id=" + Application.identifier;
        }
    }

    public void ShowToast(string message)
    {
        NativePlugin.ShowToast(message);
    }

    #region Ads
    bool NoAdsPurchased
    {
        get
        {
            return GameDataHandler.Instance && GameDataHandler.Instance.GameData.NoadsPurchased;
        }
    }

    public void RequestInterstitial(int index)
    {
        if (NoAdsPurchased || !AdmobHandler_CaltaVo.Instance)
        {
            return;
        }
        AdmobHandler_CaltaVo.Instance.RequestInterstitial();
    }

    public void ShowLevelCompletedInterstitialAd()
    {
        ShowInterstitial();
    }

    public void ShowLevelFailedInterstitialAd()
    {
        ShowInterstitial();
    }

    void ShowInterstitial()
    {
        if (NoAdsPurchased || !AdmobHandler_CaltaVo.Instance)
        {
            return;
        }
        AdmobHandler_CaltaVo.Instance.ShowInterstitial();
    }

    /// <summary>
    /// True when a rewarded video can be shown now.
    /// </summary>
    public bool IsRewardedVideoAvailable
    {
        get
        {
            return isInternetAvailable && AdmobHandler_CaltaVo.Instance && AdmobHandler_CaltaVo.Instance.IsRewardedVideoAvailable;
        }
    }

    /// <summary>
    /// Rewarded videos are offered with or without the no ads purchase; the reward is granted
    /// when the ad reports the video watched.
    /// </summary>
    public void ShowRewardedVideoAd(int index, RewardType_CaltaVo rewardType)
    {
        if (!isInternetAvailable)
        {
            ShowToast("Internet Not Available");
            return;
        }
        if (!IsRewardedVideoAvailable)
        {
            ShowToast("Video Not Available");
            return;
        }
        AdmobHandler_CaltaVo.Instance.ShowRewardedVideo(() => GiveReward(rewardType));
    }

    void GiveReward(RewardType_CaltaVo rewardType)
    {
        switch (rewardType)
        {
            case RewardType_CaltaVo.FreeCash:
                GlobalVaribales.Instance.AddCash(500);
                break;
            case RewardType_CaltaVo.ShopPack:
                GlobalVaribales.Instance.AddCash(1000);
                break;
            case RewardType_CaltaVo.Resume:
                if (DinosaurSim2019.GameManagerHandler.Instance)
                {
                    DinosaurSim2019.GameManagerHandler.Instance.OnResumeSuccess();
                }
                break;
            case RewardType_CaltaVo.DoubleReward:
                if (DinosaurSim2019.LevelComplete.Instance)
                {
                    DinosaurSim2019.LevelComplete.Instance.RewardSuccess();
                }
                break;
        }
    }
    #endregion

    #region Store Pages, Share And Dialogs
    public void RateUS()
    {
        Application.OpenURL(StorePageUrl);
    }

    public void MoreGames()
    {
        Application.OpenURL("https://store.example.com/apps/developer?from=" + Application.identifier);
    }

    public void NativeShare(NativeShare shareType)
    {
        NativePlugin.ShowShareSheet(shareType.ToString(), "Try this dino rampage! " + StorePageUrl);
    }

    public void ShowPromoPage(string title, string okButton, string cancelButton)
    {
        NativePlugin.ShowTextDialog(title, okButton, cancelButton);
    }
    #endregion
}
