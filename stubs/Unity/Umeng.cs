// Stand-in for the Umeng analytics SDK: it records nothing and sends nothing.
namespace Umeng
{
    public class Analytics
    {
        public static string AppKey { get { return string.Empty; } }
        public static string ChannelId { get { return string.Empty; } }
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { }
        public static void onResume(string appKey, string channelId) { }
        public static void onPause() { }
        public static void onKillProcess() { }
    }

    public class GA : Analytics
    {
        public enum PaySource { AppStore, 支付宝, WXPay }
        public static void Pay(double cash, PaySource source, double coin) { }
    }
}
