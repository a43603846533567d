using UnityEngine;

namespace TelmeNo.Mob.Internal.Ads
{
    /// <summary>
    /// Bridges INativeAds to the Java SdkWrapper. Every method other than GetProviderName and
    /// ShouldEnableAutoLoad dereferences _ttAds, so Init must succeed first or it throws
    /// NullReferenceException.
    /// </summary>
    public class TTAndroidNativeAds : INativeAds
    {
        //this provider's name
        private string _providerName;

        //the reference of the AndroidJavaObject -- com.fancy.mob.ads.toutiao.SdkWrapper
        private AndroidJavaObject _ttAds;

        //the callbacks of Ads
        private AdsAndroidCallbacks _callbacks;

        /// <summary>
        /// init Ads
        /// </summary>
        /// <param name="adSlots">adSlots which contains ad's id and so on.</param>
        public void Init(AdSlots adSlots)
        {
            // Throws before any Java object is created, so a failed Init leaves the fields null.
            if (adSlots.Provider != ProviderType.TouTiao)
            {
                throw new System.Exception("The provider type of AdSlots is not matched! Expecting " +
                                           ProviderType.TouTiao + ".");
            }

            // The name is the enum member's text, for example "TouTiao".
            _providerName = adSlots.Provider.ToString();

            _callbacks = new AdsAndroidCallbacks();

            _ttAds = new AndroidJavaObject("com.fancy.mob.ads.toutiao.SdkWrapper");

            // Read once, at Init. Only Portrait counts as vertical, so PortraitUpsideDown passes
            // false.
            bool isVertical = Screen.orientation == ScreenOrientation.Portrait;

            // The callbacks object goes to Java and is also held in a field.
            _ttAds.Call("Init", adSlots.AdsAppId, Application.productName, false, isVertical, _callbacks);

            // Sizes are sent only for formats with an id: 350x350 for interstitials and 350x80 for
            // banners. They must come after the Java Init call.
            if (!string.IsNullOrEmpty(adSlots.InterstitialAdId))
            {
                SetInterstitialSize(350, 350);
            }

            if (!string.IsNullOrEmpty(adSlots.BannerAdId))
            {
                SetBannerSize(350, 80);
            }
        }

        /// <summary>
        /// get provider name
        /// </summary>
        /// <returns>provider name</returns>
        public string GetProviderName()
        {
            return _providerName;
        }

        /// <summary>
        /// whether immediately reloading ads after reward or closed.
        /// </summary>
        /// <returns></returns>
        public bool ShouldEnableAutoLoad()
        {
            // Always true: the caller reloads straight after a reward or close.
            return true;
        }

        /// <summary>
        /// set userID, which provided by CP.
        /// </summary>
        /// <param name="id">userID</param>
        private void SetUserId(string id)
        {
            _ttAds.Call("SetUserId", id);
        }

        /// <summary>
        /// set orientation status to detect you screen display status.
        /// </summary>
        /// <param name="isVertical">screen is vertical?</param>
        private void SetOrientationVertical(bool isVertical)
        {
            _ttAds.Call("SetOrientationVertical", isVertical);
        }

        /// <summary>
        /// load rewarded video ad
        /// </summary>
        /// <param name="adId">ad id</param>
        public void LoadRewardedVideoAd(string adId)
        {
            _ttAds.Call("LoadRewardedVideoAd", adId);
        }

        /// <summary>
        /// show rewarded video ad
        /// </summary>
        /// <param name="adId">ad id</param>
        public void ShowRewardedVideoAd(string adId)
        {
            _ttAds.Call("ShowRewardedVideoAd", adId);
        }

        /// <summary>
        /// load interstitial ad
        /// </summary>
        /// <param name="adId">ad id</param>
        public void LoadInterstitialAd(string adId)
        {
            _ttAds.Call("LoadInterstitialAd", adId);
        }

        /// <summary>
        /// show interstitial ad
        /// </summary>
        public void ShowInterstitialAd()
        {
            _ttAds.Call("ShowInterstitialAd");
        }

        /// <summary>
        /// set interstitial ad size
        /// </summary>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        private void SetInterstitialSize(float width, float height)
        {
            // Floats cross JNI as floats, so the Java method must take float parameters to be
            // matched.
            _ttAds.Call("SetInterstitialSize", width, height);
        }

        /// <summary>
        /// load full screen video ad
        /// </summary>
        /// <param name="adId">ad id</param>
        public void LoadFullscreenVideoAd(string adId)
        {
            _ttAds.Call("LoadFullscreenVideoAd", adId);
        }

        /// <summary>
        /// show full screen video</summary>
        public void ShowFullscreenVideoAd()
        {
            _ttAds.Call("ShowFullscreenVideoAd");
        }

        /// <summary>
        /// display banner ad
        /// </summary>
        /// <param name="adId">ad id</param>
        /// <param name="adPosition"></param>
        public void DisplayBannerAd(string adId, BannerAdPosition adPosition)
        {
            // The position crosses JNI as its int value (Bottom 0, Top 1). Renumbering
            // BannerAdPosition changes what the wrapper receives.
            _ttAds.Call("DisplayBannerAd", adId, (int)adPosition);
        }

        /// <summary>
        /// remove banner ad
        /// </summary>
        public void RemoveBannerAd()
        {
            _ttAds.Call("RemoveBannerAd");
        }

        /// <summary>
        /// set banner size
        /// </summary>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        private void SetBannerSize(float width, float height)
        {
            // The Java method name here differs from this method's name.
            _ttAds.Call("SetBannerPreferSize", width, height);
        }

        /// <summary>
        /// show splash video ad
        /// </summary>
        /// <param name="adId">ad id</param>
        public void ShowSplashAd(string adId)
        {
            _ttAds.Call("ShowSplashAd", adId);
        }
    }
}
