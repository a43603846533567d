namespace TelmeNo.Mob.Internal.Analytics
{
    /// <summary>
    /// The settings handed to IAnalytics.Init. No implementation reads a member of it yet.
    /// </summary>
    public class AnalyticsConfig
    {
    }
}
