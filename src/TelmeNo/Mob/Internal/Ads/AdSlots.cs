namespace TelmeNo.Mob.Internal.Ads
{
    /// <summary>
    /// The ad settings the game hands to INativeAds.Init: the provider, the app id and the id of
    /// each ad format.
    /// </summary>
    public class AdSlots
    {
        public ProviderType Provider { get; set; }

        public string AdsAppId { get; set; }

        public string InterstitialAdId { get; set; }

        public string BannerAdId { get; set; }

        public string FullscreenVideoAdId { get; set; }
    }
}
