/*
 * Looks up the package name from native code in the app info table to fill AppID. The red-packet
 * package name is read fresh from native code on every call.
 */
using com.bribevex.Common;
using com.bribevex.nativecode;

namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// SDK的配置：本包在广告平台的应用Id，红包服务器认的包名
    /// </summary>
    public static class SDKConfig
    {
        /// <summary>
        /// 广告平台给本应用分配的Id（AppInfoConfig里本包名的ID）
        /// </summary>
        public static string AppID { get; private set; }

        /// <summary>
        /// 按包名初始化各个Id
        /// </summary>
        public static void InitID()
        {
            string package = NativeCodeGlobalInterface.GetPackageName();
            // A null or empty package name skips the lookup. Trimming keeps stray whitespace from
            // missing a bundle Id match.
            AppInfoConfig.AppInfo appInfo = string.IsNullOrEmpty(package) ? null : ConfigManager.AppInfoConfig.GetAppByBundleID(package.Trim());
            // With no matching app, AppID becomes empty rather than null.
            AppID = null != appInfo ? appInfo.ID : string.Empty;
        }

        /// <summary>
        /// 红包服务器认的包名
        /// </summary>
        public static string GetRedPackageName()
        {
            return NativeCodeGlobalInterface.GetPackageName();
        }
    }
}
