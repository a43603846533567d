/*
 * Receives ad lifecycle callbacks from the Java side of the Android plugin and forwards each one
 * to the matching static event in AdsEvents. The base constructor binds this proxy to the Java
 * interface named by the string. The Java code calls the private methods by name, so each method's
 * name and parameter list must match that interface. Every method wraps its raise in a lambda
 * handed to UnityThreadDispatcher, so subscribers run on the Unity thread rather than on the
 * thread the Java call arrived on.
 */
using UnityEngine;

namespace TelmeNo.Mob.Internal.Ads
{
    public class AdsAndroidCallbacks : AndroidJavaProxy
    {
        /// <summary>
        /// The dispatcher is initialised here so it is ready before the proxy can be handed to
        /// Java, and so before any of the methods below can be called.
        /// </summary>
        public AdsAndroidCallbacks() : base("com.fancy.mob.ads.UnityCallbacks")
        {
            UnityThreadDispatcher.Init();
        }

        /// <summary>
        /// Each callback captures its arguments in the closure. The values raised are the ones this
        /// call received, even if later callbacks arrive before the dispatched work runs.
        /// </summary>
        private void OnPluginRewardedVideoLoaded(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoLoadedEvent(adId);
            });
        }

        private void OnPluginRewardedVideoDidGetReward(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoGotRewardEvent(adId);
            });
        }

        private void OnPluginRewardedVideoClosed(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoClosedEvent(adId);
            });
        }

        private void OnPluginRewardedVideoExpired(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoExpiredEvent(adId);
            });
        }

        /// <summary>
        /// Failure callbacks carry the plugin's error text as a second string, which is passed
        /// unchanged to the two-argument event.
        /// </summary>
        private void OnPluginRewardedVideoFailedToLoad(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoFailedToLoadEvent(adId, error);
            });
        }

        private void OnPluginRewardedVideoFailedToPlay(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseRewardedVideoFailedToPlayEvent(adId, error);
            });
        }

        private void OnPluginInterstitialLoaded(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialLoadedEvent(adId);
            });
        }

        private void OnPluginInterstitialShown(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialShownEvent(adId);
            });
        }

        private void OnPluginInterstitialClicked(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialClickedEvent(adId);
            });
        }

        private void OnPluginInterstitialClosed(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialClosedEvent(adId);
            });
        }

        private void OnPluginInterstitialExpired(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialExpiredEvent(adId);
            });
        }

        private void OnPluginInterstitialFailed(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseInterstitialFailedEvent(adId, error);
            });
        }

        /// <summary>
        /// Fullscreen video callbacks mirror the rewarded ones without the reward, so a listener
        /// learns the ad ended only through closed, expired or a failure.
        /// </summary>
        private void OnPluginFullscreenVideoLoaded(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseFullscreenVideoLoadedEvent(adId);
            });
        }

        private void OnPluginFullscreenVideoClosed(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseFullscreenVideoClosedEvent(adId);
            });
        }

        private void OnPluginFullscreenVideoExpired(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseFullscreenVideoExpiredEvent(adId);
            });
        }

        private void OnPluginFullscreenVideoFailedToLoad(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseFullscreenVideoFailedToLoadEvent(adId, error);
            });
        }

        private void OnPluginFullscreenVideoFailedToPlay(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseFullscreenVideoFailedToPlayEvent(adId, error);
            });
        }

        /// <summary>
        /// Banners have no loaded or closed callback; shown, clicked and failed are all that is
        /// forwarded for them.
        /// </summary>
        private void OnPluginBannerShown(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseBannerShownEvent(adId);
            });
        }

        private void OnPluginBannerClicked(string adId)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseBannerClickedEvent(adId);
            });
        }

        private void OnPluginBannerFailed(string adId, string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseBannerFailedEvent(adId, error);
            });
        }

        /// <summary>
        /// Splash callbacks carry no ad id. Completion has no arguments, and failure carries only
        /// the error text.
        /// </summary>
        private void OnPluginSplashCompleted()
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseSplashCompletedEvent();
            });
        }

        private void OnPluginSplashFailed(string error)
        {
            UnityThreadDispatcher.DispatchInUnityThread(() =>
            {
                AdsEvents.RaiseSplashFailedEvent(error);
            });
        }
    }
}
