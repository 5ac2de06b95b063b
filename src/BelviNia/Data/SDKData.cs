/*
 * Holds compile-time string constants for SDK application keys and a channel identifier.
 */
namespace BelviNia.Data
{
    public static class SDKData
    {
        /// <summary>
        /// As const fields, these values are embedded into referencing assemblies at compile time,
        /// so changing one requires rebuilding them.
        /// </summary>
        public const string BuglyAppID = "YOUR_BUGLY_APP_ID";
        public const string UMENG_APPKEY = "YOUR_UMENG_APPKEY";
        public const string TalkingDataKey = "YOUR_TALKINGDATA_KEY";
        public const string ReyunKey = "YOUR_REYUN_KEY";
        public const string ChannelId = "qihoo";
    }
}
