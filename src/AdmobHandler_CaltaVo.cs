/*
 * Wraps the AdsNetwork calls for banner, interstitial and rewarded video behind the static
 * Instance that Awake sets. Banner and interstitial calls return early once the saved no-ads flag
 * is set. Rewarded video calls ignore that flag.
 */
using System;
using Services;
using UnityEngine;

/// <summary>
/// Banner, interstitial and rewarded video ads through the ads network.
/// </summary>
public class AdmobHandler_CaltaVo : MonoBehaviour
{
    #region Initialize Instance
    public static AdmobHandler_CaltaVo Instance;

    void Awake()
    {
        // Each Awake overwrites Instance, so the last object to wake is the one callers reach.
        Instance = this;
    }
    #endregion

    bool NoAdsPurchased
    {
        get
        {
            // If no GameDataHandler exists, this is false, so ads still show.
            return GameDataHandler.Instance && GameDataHandler.Instance.GameData.NoadsPurchased;
        }
    }

    #region Banner
    public void ShowBannerView()
    {
        if (NoAdsPurchased)
        {
            return;
        }
        AdsNetwork.ShowBanner();
    }

    public void HideBannerView()
    {
        AdsNetwork.HideBanner();
    }
    #endregion

    #region Interstitial
    public void RequestInterstitial()
    {
        if (NoAdsPurchased)
        {
            return;
        }
        AdsNetwork.LoadInterstitial();
    }

    /// <summary>
    /// Shows the loaded interstitial and loads the next one; without one loaded it only loads.
    /// </summary>
    public void ShowInterstitial()
    {
        if (NoAdsPurchased)
        {
            return;
        }
        if (AdsNetwork.IsInterstitialLoaded)
        {
            AdsNetwork.ShowInterstitial();
        }
        AdsNetwork.LoadInterstitial();
    }
    #endregion

    #region Rewarded Video
    public bool IsRewardedVideoAvailable
    {
        get
        {
            return AdsNetwork.IsRewardedVideoReady;
        }
    }

    /// <summary>
    /// onRewarded is handed to the network as is; this method does not check NoAdsPurchased or
    /// whether a video is ready.
    /// </summary>
    public void ShowRewardedVideo(Action onRewarded)
    {
        AdsNetwork.ShowRewardedVideo(onRewarded);
    }
    #endregion
}
