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
    public class DummyNativeAdsTests
    {
        private readonly List<string> _events = new List<string>();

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
            GameObject.Find(buttonName).GetComponent<Button>().onClick.Invoke();
        }

        private static bool IsActive(string name)
        {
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

                MonoBehaviour.RunFrame(0.5f);
                MonoBehaviour.RunFrame(0.4f);
                Assert.Empty(_events);

                MonoBehaviour.RunFrame(0.2f);
                MonoBehaviour.RunFrame(1f);
                // Either outcome may come, loaded or the 5% "Fake error": exactly one per load.
                Assert.Equal(new[] { "rewarded rewarded-arg", "interstitial interstitial", "fullscreen fullscreen" },
                    _events.Select(e => e.Replace(" Fake error", "")));
            }
            finally
            {
                AdsEvents.OnRewardedVideoLoadedEvent -= rewardedLoaded;
                AdsEvents.OnRewardedVideoFailedToLoadEvent -= rewardedFailed;
                AdsEvents.OnInterstitialLoadedEvent -= interstitialLoaded;
                AdsEvents.OnInterstitialFailedEvent -= interstitialFailed;
                AdsEvents.OnFullscreenVideoLoadedEvent -= fullscreenLoaded;
                AdsEvents.OnFullscreenVideoFailedToLoadEvent -= fullscreenFailed;
            }
        }
    }
}
