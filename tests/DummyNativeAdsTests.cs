using System;
using System.Collections.Generic;
using System.Linq;
using TelmeNo.Mob.Internal.Ads;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// AdsEvents, DummyNativeAds and the engine stand-in hold static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelmeNo.Mob.Tests
{
    /// <summary>
    /// Checks DummyNativeAds only through the INativeAds calls, the AdsEvents events and the popup
    /// and banner GameObjects it leaves live. Each test adds handlers that record events, drives
    /// the ads with Load, Show or Display calls, then runs frames or presses buttons, and compares
    /// the recorded events and object states. Handlers are removed in finally because the events
    /// are static and would otherwise keep firing into an earlier test's list.
    /// </summary>
    public class DummyNativeAdsTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with an empty list,
        /// filled in the order events are raised.
        /// </summary>
        private readonly List<string> _events = new List<string>();

        /// <summary>
        /// Every test calls Init with these ids before any other call; several expected events
        /// carry these slot ids rather than the ids passed to Load or Display.
        /// </summary>
        private static INativeAds InitDummy()
        {
            INativeAds ads = DummyNativeAds.GetInstance();
            ads.Init(new AdSlots
            {
                Provider = ProviderType.TouTiao,
                AdsAppId = "app",
                InterstitialAdId = "interstitial",
                BannerAdId = "banner",
                FullscreenVideoAdId = "fullscreen"
            });
            return ads;
        }

        private static void Press(string buttonName)
        {
            // Find returns the first live GameObject of that name, and objects are never removed
            // from the live list; a missing name throws NullReferenceException here.
            GameObject.Find(buttonName).GetComponent<Button>().onClick.Invoke();
        }

        private static bool IsActive(string name)
        {
            // activeSelf is what SetActive last set, or true for an object never set.
            return GameObject.Find(name).activeSelf;
        }

        [Fact]
        public void LoadsRaiseOneOutcomeEachAfterOneSecond()
        {
            Action<string> rewardedLoaded = id => _events.Add("rewarded " + id);
            Action<string, string> rewardedFailed = (id, error) => _events.Add("rewarded " + id + " " + error);
            Action<string> interstitialLoaded = id => _events.Add("interstitial " + id);
            Action<string, string> interstitialFailed = (id, error) => _events.Add("interstitial " + id + " " + error);
            Action<string> fullscreenLoaded = id => _events.Add("fullscreen " + id);
            Action<string, string> fullscreenFailed = (id, error) => _events.Add("fullscreen " + id + " " + error);
            AdsEvents.OnRewardedVideoLoadedEvent += rewardedLoaded;
            AdsEvents.OnRewardedVideoFailedToLoadEvent += rewardedFailed;
            AdsEvents.OnInterstitialLoadedEvent += interstitialLoaded;
            AdsEvents.OnInterstitialFailedEvent += interstitialFailed;
            AdsEvents.OnFullscreenVideoLoadedEvent += fullscreenLoaded;
            AdsEvents.OnFullscreenVideoFailedToLoadEvent += fullscreenFailed;
            try
            {
                var ads = InitDummy();
                ads.LoadRewardedVideoAd("rewarded-arg");
                ads.LoadInterstitialAd("interstitial-arg");
                ads.LoadFullscreenVideoAd("fullscreen-arg");

                // Game time moves only in RunFrame: 0.5 and 0.4 s make 0.9 s since the loads,
                // under one second, so no outcome may have come yet.
                MonoBehaviour.RunFrame(0.5f);
                MonoBehaviour.RunFrame(0.4f);
                Assert.Empty(_events);

                // This frame takes the total to 1.1 s, so one-second waits fall due at its end.
                MonoBehaviour.RunFrame(0.2f);
                // RunFrame calls Update before it resumes waits, so this frame gives one more
                // Update for anything queued for UnityThreadDispatcher during those resumes. The
                // expected list then needs the loads' order, the Load argument as the rewarded id,
                // and the slot ids for interstitial and fullscreen.
                MonoBehaviour.RunFrame(1f);
                // Either outcome may come, loaded or the 5% "Fake error": exactly one per load.
                Assert.Equal(new[] { "rewarded rewarded-arg", "interstitial interstitial", "fullscreen fullscreen" },
                    _events.Select(e => e.Replace(" Fake error", "")));
            }
            finally
            {
                // Removal must use the same delegate instances that were added; a new lambda would
                // not match and would leave the handler attached.
                AdsEvents.OnRewardedVideoLoadedEvent -= rewardedLoaded;
                AdsEvents.OnRewardedVideoFailedToLoadEvent -= rewardedFailed;
                AdsEvents.OnInterstitialLoadedEvent -= interstitialLoaded;
                AdsEvents.OnInterstitialFailedEvent -= interstitialFailed;
                AdsEvents.OnFullscreenVideoLoadedEvent -= fullscreenLoaded;
                AdsEvents.OnFullscreenVideoFailedToLoadEvent -= fullscreenFailed;
            }
        }

        [Fact]
        public void RewardedPopupReportsTheButtonPressed()
        {
            Action<string> reward = id => _events.Add("reward " + id);
            Action<string, string> failed = (id, error) => _events.Add("failed " + id + " " + error);
            AdsEvents.OnRewardedVideoGotRewardEvent += reward;
            AdsEvents.OnRewardedVideoFailedToPlayEvent += failed;
            try
            {
                var ads = InitDummy();
                ads.ShowRewardedVideoAd("rewarded-1");
                // The Message text is checked only for containing the rewarded wording, not for an
                // exact match.
                Assert.Contains("激励视频广告", GameObject.Find("Message").GetComponent<Text>().text);
                Assert.True(IsActive("PopupAd"));
                Assert.True(IsActive("SuccessButton"));
                Assert.True(IsActive("FailureButton"));
                Assert.False(IsActive("OkButton"));

                // No frame runs before the check, so the reward event must be raised inside the
                // click itself.
                Press("SuccessButton");
                Assert.Equal(new[] { "reward rewarded-1" }, _events);
                Assert.False(IsActive("PopupAd"));

                ads.ShowRewardedVideoAd("rewarded-2");
                Press("FailureButton");
                // Failure reports "Fake error" with the second id, and the earlier reward stays
                // first: one event per press.
                Assert.Equal(new[] { "reward rewarded-1", "failed rewarded-2 Fake error" }, _events);
                Assert.False(IsActive("PopupAd"));
            }
            finally
            {
                AdsEvents.OnRewardedVideoGotRewardEvent -= reward;
                AdsEvents.OnRewardedVideoFailedToPlayEvent -= failed;
            }
        }

        [Fact]
        public void OkClosesInterstitialFullscreenVideoAndSplash()
        {
            Action<string> shown = id => _events.Add("shown " + id);
            Action<string> closed = id => _events.Add("closed " + id);
            Action<string> fullscreenClosed = id => _events.Add("fullscreen closed " + id);
            Action splash = () => _events.Add("splash completed");
            AdsEvents.OnInterstitialShownEvent += shown;
            AdsEvents.OnInterstitialClosedEvent += closed;
            AdsEvents.OnFullscreenVideoClosedEvent += fullscreenClosed;
            AdsEvents.OnSplashCompletedEvent += splash;
            try
            {
                var ads = InitDummy();
                ads.ShowInterstitialAd();
                // The shown event comes from ShowInterstitialAd itself, before any press, with the
                // interstitial id from Init.
                Assert.Equal(new[] { "shown interstitial" }, _events);
                Assert.True(IsActive("OkButton"));
                Assert.False(IsActive("SuccessButton"));
                Assert.False(IsActive("FailureButton"));
                Press("OkButton");
                Assert.False(IsActive("PopupAd"));

                // Fullscreen video and splash reuse the OK button, and their close events must
                // also come within the click.
                ads.ShowFullscreenVideoAd();
                Press("OkButton");
                ads.ShowSplashAd("splash");
                Press("OkButton");
                Assert.Equal(new[] { "shown interstitial", "closed interstitial", "fullscreen closed fullscreen", "splash completed" }, _events);
            }
            finally
            {
                AdsEvents.OnInterstitialShownEvent -= shown;
                AdsEvents.OnInterstitialClosedEvent -= closed;
                AdsEvents.OnFullscreenVideoClosedEvent -= fullscreenClosed;
                AdsEvents.OnSplashCompletedEvent -= splash;
            }
        }

        [Fact]
        public void BannerIsScaledPlacedAndRemoved()
        {
            Action<string> shown = id => _events.Add("banner " + id);
            AdsEvents.OnBannerShownEvent += shown;
            try
            {
                var ads = InitDummy();
                Screen.width = 1440;
                Screen.height = 2560;
                ads.DisplayBannerAd("banner-arg", BannerAdPosition.Top);
                var banner = GameObject.Find("BannerAd");
                var rect = banner.GetComponent<RectTransform>();
                Assert.True(banner.activeSelf);
                // The event id is the slot id from Init, not the "banner-arg" passed to
                // DisplayBannerAd.
                Assert.Equal(new[] { "banner banner" }, _events);
                // At 1440 wide the canvas is 720 by 1280; 320 by 50 equal 640 by 100 times 720 /
                // 1440.
                Assert.Equal(new Vector2(320f, 50f), rect.sizeDelta);
                // 615 is 640, half the canvas height, minus 25, half the banner height.
                Assert.Equal(new Vector2(0f, 615f), rect.anchoredPosition);

                // Bottom keeps the size and negates y.
                ads.DisplayBannerAd("banner-arg", BannerAdPosition.Bottom);
                Assert.Equal(new Vector2(0f, -615f), rect.anchoredPosition);

                // The scaler matches width: a 1080 by 2400 screen gives a 720 by 1600 canvas.
                Screen.width = 1080;
                Screen.height = 2400;
                ads.DisplayBannerAd("banner-arg", BannerAdPosition.Top);
                // Now the factor is 720 / 1080: 640 × 720 / 1080 ≈ 426.667, and y is 800 minus 50
                // × 720 / 1080 ≈ 766.667, compared to three decimals since the factor is inexact
                // in float.
                Assert.Equal(640f * 720f / 1080f, rect.sizeDelta.x, 3);
                Assert.Equal(800f - 50f * 720f / 1080f, rect.anchoredPosition.y, 3);

                // The banner is hidden, not removed, so the earlier references still read it.
                ads.RemoveBannerAd();
                Assert.False(banner.activeSelf);
                // Three events means one per display and none from the removal.
                Assert.Equal(3, _events.Count);
            }
            finally
            {
                AdsEvents.OnBannerShownEvent -= shown;
            }
        }
    }
}
