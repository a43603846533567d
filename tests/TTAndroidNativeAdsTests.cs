/*
 * Tests check how TTAndroidNativeAds drives its Java wrapper. Each test calls Init, takes the
 * newest entry in the static AndroidJavaObject.Created list as the wrapper, and checks the method
 * names and arguments it recorded. Screen.orientation, Application.productName and the AdsEvents
 * events are static, so tests set what they need first. The callback test removes its handlers
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TelmeNo.Mob.Internal.Ads;
using UnityEngine;
using Xunit;

namespace TelmeNo.Mob.Tests
{
    public class TTAndroidNativeAdsTests
    {
        /// <summary>
        /// Java class name the wrapper must be created with, checked against ClassName.
        /// </summary>
        private const string SdkWrapper = "com.fancy.mob.ads.toutiao.SdkWrapper";

        /// <summary>
        /// Fixes the app and fullscreen ids; only the interstitial and banner ids vary, so tests
        /// can show that null or empty ids skip the matching size call.
        /// </summary>
        private static AdSlots Slots(ProviderType provider, string interstitialAdId, string bannerAdId)
        {
            return new AdSlots
            {
                Provider = provider,
                AdsAppId = "app",
                InterstitialAdId = interstitialAdId,
                BannerAdId = bannerAdId,
                FullscreenVideoAdId = "fullscreen"
            };
        }

        [Fact]
        public void InitHandsTheWrapperTheSettingsAndSizes()
        {
            // Orientation and product name feed Init's arguments: Portrait is expected to give
            // true as the fourth argument, and "Game" the second.
            Screen.orientation = ScreenOrientation.Portrait;
            Application.productName = "Game";
            var ads = new TTAndroidNativeAds();
            ads.Init(Slots(ProviderType.TouTiao, "interstitial", "banner"));

            // Last() finds this test's wrapper because Created keeps growing across every Init.
            var wrapper = AndroidJavaObject.Created.Last();
            Assert.Equal(SdkWrapper, wrapper.ClassName);
            Assert.Equal(new[] { "Init", "SetInterstitialSize", "SetBannerPreferSize" }, wrapper.Calls.Select(c => c.Method));
            Assert.Equal(new object[] { "app", "Game", false, true }, wrapper.Calls[0].Args.Take(4));
            Assert.IsType<AdsAndroidCallbacks>(wrapper.Calls[0].Args[4]);
            // Interstitial size is expected as 350 by 350, and the banner preferred size below as
            // 350 by 80.
            Assert.Equal(new object[] { 350f, 350f }, wrapper.Calls[1].Args);
            Assert.Equal(new object[] { 350f, 80f }, wrapper.Calls[2].Args);
            Assert.Equal("TouTiao", ads.GetProviderName());

            // With PortraitUpsideDown, an empty interstitial id and a null banner id, only Init is
            // recorded and its fourth argument becomes false.
            Screen.orientation = ScreenOrientation.PortraitUpsideDown;
            new TTAndroidNativeAds().Init(Slots(ProviderType.TouTiao, "", null));
            wrapper = AndroidJavaObject.Created.Last();
            Assert.Equal("Init", Assert.Single(wrapper.Calls).Method);
            Assert.Equal(false, wrapper.Calls[0].Args[3]);
        }

        [Fact]
        public void InitWithAnotherProviderThrowsBeforeMakingAJavaObject()
        {
            // The count taken before the call proves the provider check throws before any Java
            // object is made.
            int created = AndroidJavaObject.Created.Count;
            var error = Assert.Throws<Exception>(() => new TTAndroidNativeAds().Init(Slots(ProviderType.GuangDianTong, "interstitial", "banner")));
            Assert.Equal("The provider type of AdSlots is not matched! Expecting TouTiao.", error.Message);
            Assert.Equal(created, AndroidJavaObject.Created.Count);
        }

        [Fact]
        public void EachCallReachesTheWrapper()
        {
            var ads = new TTAndroidNativeAds();
            // Null ids leave Init as the only call at setup, which the Skip(1) below drops.
            ads.Init(Slots(ProviderType.TouTiao, null, null));
            var wrapper = AndroidJavaObject.Created.Last();

            ads.LoadRewardedVideoAd("rewarded");
            ads.ShowRewardedVideoAd("rewarded");
            ads.LoadInterstitialAd("interstitial");
            ads.ShowInterstitialAd();
            ads.LoadFullscreenVideoAd("fullscreen");
            ads.ShowFullscreenVideoAd();
            // The expected strings show Top sent as 1 and Bottom as 0.
            ads.DisplayBannerAd("banner", BannerAdPosition.Top);
            ads.DisplayBannerAd("banner", BannerAdPosition.Bottom);
            ads.RemoveBannerAd();
            ads.ShowSplashAd("splash");

            var expected = new[]
            {
                "LoadRewardedVideoAd(rewarded)", "ShowRewardedVideoAd(rewarded)", "LoadInterstitialAd(interstitial)",
                "ShowInterstitialAd()", "LoadFullscreenVideoAd(fullscreen)", "ShowFullscreenVideoAd()",
                "DisplayBannerAd(banner,1)", "DisplayBannerAd(banner,0)", "RemoveBannerAd()", "ShowSplashAd(splash)"
            };
            // Each call is rendered as Method(args); a call with no arguments gives "()".
            Assert.Equal(expected, wrapper.Calls.Skip(1).Select(c => c.Method + "(" + string.Join(",", c.Args) + ")"));
            // The banner position must reach Java as an int, not as the enum.
            Assert.IsType<int>(wrapper.Calls.Last(c => c.Method == "DisplayBannerAd").Args[1]);
        }

        [Fact]
        public void JavaCallbacksAreRaisedInOrderOnTheNextFrame()
        {
            var events = new List<string>();
            // The loaded handler records whether it ran on this thread, the one that later runs
            // the frame.
            int frameThread = Environment.CurrentManagedThreadId;
            Action<string> loaded = id => events.Add("loaded " + id + " " + (Environment.CurrentManagedThreadId == frameThread));
            Action<string, string> failed = (id, error) => events.Add("failed " + id + " " + error);
            Action completed = () => events.Add("splash completed");
            AdsEvents.OnRewardedVideoLoadedEvent += loaded;
            AdsEvents.OnInterstitialFailedEvent += failed;
            AdsEvents.OnSplashCompletedEvent += completed;
            try
            {
                new TTAndroidNativeAds().Init(Slots(ProviderType.TouTiao, null, null));
                // The fifth Init argument is the callback proxy, typed AdsAndroidCallbacks in the
                // first test.
                var proxy = (AndroidJavaProxy)AndroidJavaObject.Created.Last().Calls[0].Args[4];
                // Invoking from another thread mirrors how Java calls would arrive.
                var java = new Thread(() =>
                {
                    proxy.Invoke("OnPluginRewardedVideoLoaded", "rewarded");
                    proxy.Invoke("OnPluginInterstitialFailed", "interstitial", "no fill");
                    proxy.Invoke("OnPluginSplashCompleted");
                });
                java.Start();
                java.Join();
                // No handler runs on the calling thread; the calls are only queued.
                Assert.Empty(events);

                // One frame raises the queued events in call order on the test thread, so loaded
                // records True.
                MonoBehaviour.RunFrame(0f);
                Assert.Equal(new[] { "loaded rewarded True", "failed interstitial no fill", "splash completed" }, events);
            }
            finally
            {
                // Handlers are removed in finally because the static events would otherwise fire
                // in later tests.
                AdsEvents.OnRewardedVideoLoadedEvent -= loaded;
                AdsEvents.OnInterstitialFailedEvent -= failed;
                AdsEvents.OnSplashCompletedEvent -= completed;
            }
        }
    }
}
