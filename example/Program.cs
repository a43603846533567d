// The library's start: plays the game's and the engine's part around the ads layer, on the engine
// stand-in in stubs/UnityEngine.
using System;
using System.Linq;
using System.Threading;
using TelmeNo.Mob.Internal.Ads;
using UnityEngine;
using UnityEngine.UI;

namespace TelmeNo.Mob.Example
{
    /// <summary>
    /// Plays a game and the engine around the ads layer: it prints every AdsEvents event, calls two
    /// INativeAds implementations, runs frames and presses popup buttons, writing each step to the
    /// console.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // Subscribing first lets events from both runs print; the handlers stay attached for
            // the whole program.
            SubscribeToAdsEvents();
            // This id is the thread that runs every frame; an event printed with the same id was
            // raised on it.
            Console.WriteLine("== Simulated ads (DummyNativeAds), frame thread " + Environment.CurrentManagedThreadId);
            PlaySimulatedAds();
            Console.WriteLine();
            Console.WriteLine("== Android bridge (TTAndroidNativeAds)");
            PlayAndroidBridge();
        }

        private static AdSlots Slots(ProviderType provider)
        {
            // Both runs share these ids and differ only in provider. They differ from the "-arg"
            // ids passed to Load and Display, so printed event ids show which one an
            // implementation reports.
            return new AdSlots
            {
                Provider = provider,
                AdsAppId = "app-1",
                InterstitialAdId = "interstitial-1",
                BannerAdId = "banner-1",
                FullscreenVideoAdId = "fullscreen-1"
            };
        }

        private static void SubscribeToAdsEvents()
        {
            AdsEvents.OnRewardedVideoLoadedEvent += id => Print("RewardedVideoLoaded", id);
            AdsEvents.OnRewardedVideoFailedToLoadEvent += (id, error) => Print("RewardedVideoFailedToLoad", id, error);
            AdsEvents.OnRewardedVideoGotRewardEvent += id => Print("RewardedVideoGotReward", id);
            AdsEvents.OnRewardedVideoClosedEvent += id => Print("RewardedVideoClosed", id);
            AdsEvents.OnRewardedVideoFailedToPlayEvent += (id, error) => Print("RewardedVideoFailedToPlay", id, error);
            AdsEvents.OnInterstitialLoadedEvent += id => Print("InterstitialLoaded", id);
            AdsEvents.OnInterstitialFailedEvent += (id, error) => Print("InterstitialFailed", id, error);
            AdsEvents.OnInterstitialShownEvent += id => Print("InterstitialShown", id);
            AdsEvents.OnInterstitialClosedEvent += id => Print("InterstitialClosed", id);
            AdsEvents.OnFullscreenVideoLoadedEvent += id => Print("FullscreenVideoLoaded", id);
            AdsEvents.OnFullscreenVideoFailedToLoadEvent += (id, error) => Print("FullscreenVideoFailedToLoad", id, error);
            AdsEvents.OnFullscreenVideoClosedEvent += id => Print("FullscreenVideoClosed", id);
            AdsEvents.OnBannerShownEvent += id => Print("BannerShown", id);
            AdsEvents.OnSplashCompletedEvent += () => Print("SplashCompleted");
        }

        private static void Print(string eventName, params string[] args)
        {
            // SplashCompleted passes no args and prints as empty parentheses; the thread id allows
            // comparison with the frame thread.
            Console.WriteLine("  event " + eventName + "(" + string.Join(", ", args) + ") on thread " + Environment.CurrentManagedThreadId);
        }

        private static void RunFrame(float seconds)
        {
            // The header comes first so events raised during the frame's Start, Update and
            // coroutine resumes print beneath it.
            Console.WriteLine("-- frame of " + seconds + " s");
            MonoBehaviour.RunFrame(seconds);
        }

        private static void ShowPopup()
        {
            // Call only after a Show has built the popup: Find returns null for a missing name and
            // the chained calls would throw. Newlines become spaces to keep one line, and only
            // buttons whose activeSelf is true are listed.
            var message = GameObject.Find("Message").GetComponent<Text>().text.Replace("\n", " ");
            var shown = new[] { "OkButton", "SuccessButton", "FailureButton" }.Where(name => GameObject.Find(name).activeSelf);
            Console.WriteLine("  popup \"" + message + "\", buttons: " + string.Join(", ", shown));
        }

        /// <summary>
        /// Presses a button of the popup as a tester would.
        /// </summary>
        private static void Press(string buttonName)
        {
            Console.WriteLine("press " + buttonName);
            // Invoke runs the listeners in the order they were added; the next line shows whether
            // they hid PopupAd.
            GameObject.Find(buttonName).GetComponent<Button>().onClick.Invoke();
            Console.WriteLine("  popup shown: " + GameObject.Find("PopupAd").activeSelf);
        }

        private static void ShowBanner()
        {
            // Objects stay in the live list after RemoveBannerAd, so this still finds the banner
            // and activeSelf shows whether it was hidden.
            var banner = GameObject.Find("BannerAd");
            var rect = banner.GetComponent<RectTransform>();
            Console.WriteLine("  banner shown: " + banner.activeSelf + ", size " + rect.sizeDelta + " at " + rect.anchoredPosition);
        }

        private static void PlaySimulatedAds()
        {
            INativeAds ads = DummyNativeAds.GetInstance();
            ads.Init(Slots(ProviderType.TouTiao));
            Console.WriteLine("provider: " + ads.GetProviderName());

            Console.WriteLine("load rewarded-arg, interstitial-arg and fullscreen-arg");
            ads.LoadRewardedVideoAd("rewarded-arg");
            ads.LoadInterstitialAd("interstitial-arg");
            ads.LoadFullscreenVideoAd("fullscreen-arg");
            // Game time adds up: 0.5 and 0.4 make 0.9 s since the loads, 0.2 passes 1 s, and the 1
            // s frame runs one further Update.
            RunFrame(0.5f);
            RunFrame(0.4f);
            RunFrame(0.2f);
            RunFrame(1f);

            Console.WriteLine("show rewarded video rewarded-1");
            ads.ShowRewardedVideoAd("rewarded-1");
            ShowPopup();
            Press("SuccessButton");
            Console.WriteLine("show rewarded video rewarded-2");
            ads.ShowRewardedVideoAd("rewarded-2");
            Press("FailureButton");

            Console.WriteLine("show interstitial");
            ads.ShowInterstitialAd();
            ShowPopup();
            Press("OkButton");
            Console.WriteLine("show fullscreen video");
            ads.ShowFullscreenVideoAd();
            Press("OkButton");
            Console.WriteLine("show splash splash-1");
            ads.ShowSplashAd("splash-1");
            Press("OkButton");

            Console.WriteLine("remove banner before any was displayed");
            // Called with no banner displayed; an exception here would end the program.
            ads.RemoveBannerAd();
            Console.WriteLine("  nothing happened");
            // With width matched to 720, 2560 × 720 / 1440 gives the 1280 printed below, and later
            // 2400 × 720 / 1080 gives 1600.
            Screen.width = 1440;
            Screen.height = 2560;
            Console.WriteLine("display banner-arg at Top, screen 1440 by 2560, canvas 720 by 1280");
            ads.DisplayBannerAd("banner-arg", BannerAdPosition.Top);
            ShowBanner();
            Console.WriteLine("display banner-arg at Bottom");
            ads.DisplayBannerAd("banner-arg", BannerAdPosition.Bottom);
            ShowBanner();
            Screen.width = 1080;
            Screen.height = 2400;
            Console.WriteLine("display banner-arg at Top, screen 1080 by 2400, canvas 720 by 1600");
            ads.DisplayBannerAd("banner-arg", BannerAdPosition.Top);
            ShowBanner();
            Console.WriteLine("remove banner");
            ads.RemoveBannerAd();
            ShowBanner();
        }

        private static void PlayAndroidBridge()
        {
            // Screen and Application hold plain static values, so anything Init reads of them sees
            // portrait and this product name.
            Screen.orientation = ScreenOrientation.Portrait;
            Application.productName = "Example Game";

            Console.WriteLine("init with GuangDianTong");
            // An exception from this Init is printed with the count of Java objects made so far,
            // and the run goes on.
            try
            {
                new TTAndroidNativeAds().Init(Slots(ProviderType.GuangDianTong));
            }
            catch (Exception e)
            {
                Console.WriteLine("  threw: " + e.Message + " Java objects made: " + AndroidJavaObject.Created.Count);
            }

            Console.WriteLine("init with TouTiao, portrait, product " + Application.productName);
            INativeAds ads = new TTAndroidNativeAds();
            ads.Init(Slots(ProviderType.TouTiao));
            Console.WriteLine("provider: " + ads.GetProviderName());
            // These calls only reach the Java objects, which print them and never answer, so
            // events can come only from the proxy calls below.
            ads.LoadRewardedVideoAd("rewarded-1");
            ads.ShowRewardedVideoAd("rewarded-1");
            ads.LoadInterstitialAd("interstitial-1");
            ads.ShowInterstitialAd();
            ads.LoadFullscreenVideoAd("fullscreen-1");
            ads.ShowFullscreenVideoAd();
            ads.DisplayBannerAd("banner-1", BannerAdPosition.Top);
            ads.RemoveBannerAd();
            ads.ShowSplashAd("splash-1");

            // Java calls back on the proxy that Init handed it, on a thread of its own.
            var proxy = (AndroidJavaProxy)AndroidJavaObject.Created.Last().Calls[0].Args.Last();
            // The proxy is read from the last Java object made, its first recorded call and that
            // call's last argument; this works only while Init's first call passes the proxy last
            // and nothing later makes a Java object. The separate thread plays Java, so its id
            // differs from the frame thread's.
            var java = new Thread(() =>
            {
                Console.WriteLine("Java thread " + Environment.CurrentManagedThreadId + " calls back " + proxy);
                // Invoke picks the proxy method by name and argument count, private ones too, and
                // throws MissingMethodException if none matches.
                proxy.Invoke("OnPluginRewardedVideoLoaded", "rewarded-1");
                proxy.Invoke("OnPluginRewardedVideoDidGetReward", "rewarded-1");
                proxy.Invoke("OnPluginRewardedVideoClosed", "rewarded-1");
                proxy.Invoke("OnPluginInterstitialFailed", "interstitial-1", "no fill");
                proxy.Invoke("OnPluginSplashCompleted");
            });
            java.Start();
            // Join waits for every callback to return, so the console order does not depend on
            // thread timing.
            java.Join();
            Console.WriteLine("  no event yet");
            // A zero-second frame advances no game time but still runs each active behaviour's
            // Update on this thread, including UnityThreadDispatcher's once it exists, which runs
            // actions queued from other threads.
            RunFrame(0f);
        }
    }
}
