/*
 * Declares the analytics vendor choices and the interface each vendor wrapper implements: it is
 * set up through Init, then reports level start, finish and failure, and custom events.
 */
namespace TelmeNo.Mob.Internal.Analytics
{
    /// <summary>
    /// 统计类SDK厂商
    /// </summary>
    public enum AnalyticsVendor
    {
        None = 0,           //没有统计SDK厂商（废弃类型，不要使用）
        TalkingData = 1,    //TalkingData 厂商（废弃类型，不要使用）
        Umeng = 2,          //友盟 厂商（废弃类型，不要使用）
        DataRangers = 3     //火山引擎 厂商
    }

    public interface IAnalytics
    {
        void Init(AnalyticsConfig config);

        void StartLevel(string level);

        void FinishLevel(string level);

        void FailLevel(string level, string failCause);

        void CustomEvent(string eventId, string info);
    }
}
