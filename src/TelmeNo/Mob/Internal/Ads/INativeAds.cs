/*
 * Declares the contract that ad network wrappers implement, plus its enums: ProviderType tags the
 * network an AdSlots targets, and BannerAdPosition picks where DisplayBannerAd places a banner.
 */
namespace TelmeNo.Mob.Internal.Ads 
{
    /// <summary>
    /// supported provider type.
    /// </summary>
    public enum ProviderType
    {
        None = 0,
        GuangDianTong = 1,
        TouTiao = 2,
        HuoXingRen = 3,
        AdTiming = 4
    }

    public interface INativeAds
    {
        /// <summary>
        /// Must run before any load or show call; TTAndroidNativeAds throws here when the AdSlots
        /// provider is not TouTiao.
        /// </summary>
        void Init(AdSlots adSlots);

        string GetProviderName();

        bool ShouldEnableAutoLoad();

        void LoadRewardedVideoAd(string adId);

        void ShowRewardedVideoAd(string adId);

        void LoadInterstitialAd(string adId);

        void ShowInterstitialAd();

        void LoadFullscreenVideoAd(string adId);

        void ShowFullscreenVideoAd();

        void DisplayBannerAd(string adId, BannerAdPosition adPosition);

        void RemoveBannerAd();

        void ShowSplashAd(string adId);
    }

    /// <summary>
    /// TTAndroidNativeAds passes this to Java as its int value, so keep 0 and 1 stable.
    /// </summary>
    public enum BannerAdPosition
    {
        /// <summary>
        /// 横幅广告在底部(默认）
        /// </summary>
        Bottom = 0,
        /// <summary>
        /// 横幅广告在顶部
        /// </summary>
        Top = 1,
    }
}
