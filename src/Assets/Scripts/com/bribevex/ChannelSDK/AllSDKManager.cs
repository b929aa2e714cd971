/*
 * A static entry point for the ad and analytics SDKs. InitSDK starts both, once per process. The
 * report methods pass events and user properties straight to the analytics SDK.
 */
namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// 所有SDK的入口：广告和数据统计
    /// </summary>
    public static class AllSDKManager
    {
        private static bool _isInit = false;

        /// <summary>
        /// 初始化广告和统计，只初始化一次（主界面每次打开都会调用）
        /// </summary>
        public static void InitSDK()
        {
            // The flag is set before either SDK starts, so if an init throws, a later call still
            // returns here and does not retry.
            if (_isInit)
            {
                return;
            }
            _isInit = true;
            IdiomSDKManager.InitSDK();
            // AppID is filled by SDKConfig.InitID. If this runs before that, it passes null.
            AnalyticsSDK.Init(SDKConfig.AppID);
        }

        /// <summary>
        /// 激励视频看完得到奖励的统计
        /// </summary>
        public static void RewardReport(string eventName, string position)
        {
            // Rewarded and interstitial reports both go to the same OnEvent call, and only the
            // event name tells them apart.
            AnalyticsSDK.OnEvent(eventName, position);
        }

        /// <summary>
        /// 插屏广告展示的统计
        /// </summary>
        public static void FullScreenReport(string eventName, string position)
        {
            AnalyticsSDK.OnEvent(eventName, position);
        }

        /// <summary>
        /// 关卡变化的统计
        /// </summary>
        public static void LevelChangeReport(string key, string level)
        {
            // A level is recorded as a user property rather than an event, so each report replaces
            // the last value for that key.
            AnalyticsSDK.SetUserProperty(key, level);
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        public static void Logout()
        {
            AnalyticsSDK.Logout();
        }
    }
}
