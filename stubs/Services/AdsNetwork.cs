// Stand-in for the mobile ads network SDK (AdMob): banner, interstitial and rewarded video ads.
using System;
using UnityEngine;

namespace Services
{
    /// <summary>
    /// Prints each ad it would show. Nothing loads while the device is offline; a rewarded video
    /// reports its reward as soon as it is shown.
    /// </summary>
    public static class AdsNetwork
    {
        static bool bannerVisible;
        static bool interstitialLoaded;

        static AdsNetwork()
        {
            EngineHost.Resetting += Reset;
        }

        static void Reset()
        {
            bannerVisible = false;
            interstitialLoaded = false;
        }

        static bool Online
        {
            get
            {
                return Application.internetReachability != NetworkReachability.NotReachable;
            }
        }

        #region Banner
        public static void ShowBanner()
        {
            if (bannerVisible || !Online)
            {
                return;
            }
            bannerVisible = true;
            Console.WriteLine("Ads: banner shown");
        }

        public static void HideBanner()
        {
            if (!bannerVisible)
            {
                return;
            }
            bannerVisible = false;
            Console.WriteLine("Ads: banner hidden");
        }
        #endregion

        #region Interstitial
        public static bool IsInterstitialLoaded
        {
            get
            {
                return interstitialLoaded;
            }
        }

        public static void LoadInterstitial()
        {
            if (interstitialLoaded || !Online)
            {
                return;
            }
            interstitialLoaded = true;
            Console.WriteLine("Ads: interstitial loaded");
        }

        /// <summary>
        /// Shows the loaded interstitial; it has to be loaded again before the next one.
        /// </summary>
        public static void ShowInterstitial()
        {
            if (!interstitialLoaded)
            {
                return;
            }
            interstitialLoaded = false;
            Console.WriteLine("Ads: interstitial shown");
        }
        #endregion

        #region Rewarded Video
        public static bool IsRewardedVideoReady
        {
            get
            {
                return Online;
            }
        }

        public static void ShowRewardedVideo(Action onRewarded)
        {
            if (!IsRewardedVideoReady)
            {
                return;
            }
            Console.WriteLine("Ads: rewarded video shown");
            if (onRewarded != null)
            {
                onRewarded();
            }
        }
        #endregion
    }
}
