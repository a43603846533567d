using System;

namespace TelmeNo.Mob.Internal.Ads
{
    public static class AdsEvents
    {
        /// <summary>
        /// Static events hold a reference to every subscriber until it unsubscribes. A handler on a
        /// destroyed object stays in the list and is still invoked, so subscribers need to remove
        /// their handlers when they go away.
        /// </summary>
        public static event Action<string> OnRewardedVideoLoadedEvent;
        public static event Action<string> OnRewardedVideoGotRewardEvent;
        public static event Action<string> OnRewardedVideoClosedEvent;
        public static event Action<string> OnRewardedVideoExpiredEvent;
        /// <summary>
        /// Handlers for the failure events receive (adId, error) in that order, matching the Raise
        /// methods below.
        /// </summary>
        public static event Action<string,string> OnRewardedVideoFailedToLoadEvent;
        public static event Action<string,string> OnRewardedVideoFailedToPlayEvent;

        /// <summary>
        /// Interstitial is the only kind with Shown and Clicked events; rewarded and fullscreen
        /// video have neither.
        /// </summary>
        public static event Action<string> OnInterstitialLoadedEvent;
        public static event Action<string> OnInterstitialShownEvent;
        public static event Action<string> OnInterstitialClickedEvent;
        public static event Action<string> OnInterstitialClosedEvent;
        public static event Action<string> OnInterstitialExpiredEvent;
        public static event Action<string,string> OnInterstitialFailedEvent;

        public static event Action<string> OnFullscreenVideoLoadedEvent;
        public static event Action<string> OnFullscreenVideoClosedEvent;
        public static event Action<string> OnFullscreenVideoExpiredEvent;
        public static event Action<string,string> OnFullscreenVideoFailedToLoadEvent;
        public static event Action<string,string> OnFullscreenVideoFailedToPlayEvent;

        public static event Action<string> OnBannerShownEvent;
        public static event Action<string> OnBannerClickedEvent;
        public static event Action<string,string> OnBannerFailedEvent;

        /// <summary>
        /// Splash completion is the only event here that takes no arguments.
        /// </summary>
        public static event Action OnSplashCompletedEvent;
        public static event Action<string> OnSplashFailedEvent;

        /// <summary>
        /// ?.Invoke reads the delegate once. Raising with no subscribers does nothing, and a
        /// handler removed on another thread between the check and the call cannot cause a null
        /// reference. Handlers run synchronously on the caller's thread in subscription order. If
        /// one throws, the later ones are skipped and the exception reaches the caller. For the
        /// Android proxy, that caller is the dispatched lambda.
        /// </summary>
        public static void RaiseRewardedVideoLoadedEvent(string adId)
        {
            OnRewardedVideoLoadedEvent?.Invoke(adId);
        }

        public static void RaiseRewardedVideoGotRewardEvent(string adId)
        {
            OnRewardedVideoGotRewardEvent?.Invoke(adId);
        }

        public static void RaiseRewardedVideoClosedEvent(string adId)
        {
            OnRewardedVideoClosedEvent?.Invoke(adId);
        }

        public static void RaiseRewardedVideoExpiredEvent(string adId)
        {
            OnRewardedVideoExpiredEvent?.Invoke(adId);
        }

        public static void RaiseRewardedVideoFailedToLoadEvent(string adId, string error)
        {
            OnRewardedVideoFailedToLoadEvent?.Invoke(adId, error);
        }

        public static void RaiseRewardedVideoFailedToPlayEvent(string adId, string error)
        {
            OnRewardedVideoFailedToPlayEvent?.Invoke(adId, error);
        }
        
        public static void RaiseInterstitialLoadedEvent(string adId)
        {
            OnInterstitialLoadedEvent?.Invoke(adId);
        }

        public static void RaiseInterstitialShownEvent(string adId)
        {
            OnInterstitialShownEvent?.Invoke(adId);
        }

        public static void RaiseInterstitialClickedEvent(string adId)
        {
            OnInterstitialClickedEvent?.Invoke(adId);
        }

        public static void RaiseInterstitialClosedEvent(string adId)
        {
            OnInterstitialClosedEvent?.Invoke(adId);
        }

        public static void RaiseInterstitialExpiredEvent(string adId)
        {
            OnInterstitialExpiredEvent?.Invoke(adId);
        }

        public static void RaiseInterstitialFailedEvent(string adId, string error)
        {
            OnInterstitialFailedEvent?.Invoke(adId, error);
        }
        
        public static void RaiseFullscreenVideoLoadedEvent(string adId)
        {
            OnFullscreenVideoLoadedEvent?.Invoke(adId);
        }

        public static void RaiseFullscreenVideoClosedEvent(string adId)
        {
            OnFullscreenVideoClosedEvent?.Invoke(adId);
        }

        public static void RaiseFullscreenVideoExpiredEvent(string adId)
        {
            OnFullscreenVideoExpiredEvent?.Invoke(adId);
        }

        public static void RaiseFullscreenVideoFailedToLoadEvent(string adId, string error)
        {
            OnFullscreenVideoFailedToLoadEvent?.Invoke(adId, error);
        }

        public static void RaiseFullscreenVideoFailedToPlayEvent(string adId, string error)
        {
            OnFullscreenVideoFailedToPlayEvent?.Invoke(adId, error);
        }

        public static void RaiseBannerShownEvent(string adId)
        {
            OnBannerShownEvent?.Invoke(adId);
        }

        public static void RaiseBannerClickedEvent(string adId)
        {
            OnBannerClickedEvent?.Invoke(adId);
        }

        public static void RaiseBannerFailedEvent(string adId, string error)
        {
            OnBannerFailedEvent?.Invoke(adId, error);
        }

        public static void RaiseSplashCompletedEvent()
        {
            OnSplashCompletedEvent?.Invoke();
        }

        public static void RaiseSplashFailedEvent(string error)
        {
            OnSplashFailedEvent?.Invoke(error);
        }
    }
}
