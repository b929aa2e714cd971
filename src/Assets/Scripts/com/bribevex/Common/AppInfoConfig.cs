/*
 * Holds per-app settings, loaded as a serialized list, plus shared server URLs, and answers
 * per-app queries for the running app. Init builds a BundleID lookup from the list once, and until
 * it runs every lookup misses. Each getter reads the package name from the native layer, trims it,
 * finds the matching entry and reads one field. When no entry matches, a getter falls back to
 * null, false, 0, an empty string or a game constant. The browser-update and next-version checks
 * combine these getters with fixed package names and the installed app version.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace com.bribevex.Common
{
    [System.Serializable]
    public class AppInfoConfig : JsonData
    {
        #region Variables

        /// <summary>
        /// Source list filled by serialization. TouchDict copies it into the lookup, and changes
        /// made to the list after the lookup exists are not seen.
        /// </summary>
        [SerializeField]
        private List<AppInfo> _appMap = null;

        /// <summary>
        /// key：BundleId
        /// value：AppInfo
        /// </summary>
        private System.Collections.Generic.IDictionary<string, AppInfo> _bundleIDInfoDict = null;

        public string CDNServerBaseURL;
        public string DownloadServerBaseURL;
        public string ServerBaseURL;

        #endregion Variables

        #region Public Function

        /// <summary>
        /// Must run before any lookup; calling it again does nothing once the lookup is built.
        /// </summary>
        public void Init()
        {
            TouchDict();
        }

        /// <summary>
        /// Returns false both before Init and for an unknown id, so callers cannot tell the two
        /// cases apart.
        /// </summary>
        public bool ExistBundleID(string bundleID)
        {
            return _bundleIDInfoDict != null && _bundleIDInfoDict.ContainsKey(bundleID);
        }

        public AppInfo GetAppByBundleID(string bundleID)
        {
            // A miss is logged as an error and returns null, which the getters below turn into
            // their defaults.
            if (!ExistBundleID(bundleID))
            {
                LogManager.LogError("bundleID is not found, ", bundleID);
                return null;
            }

            return _bundleIDInfoDict[bundleID];
        }

        public string GetAppFValue()
        {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.FValue.Trim();
        }

        public int GetAppVersion()
        {
            //读取配置
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();

            // With no entry, null is still passed to Version.GetVersionNum rather than a default
            // number being returned here.
            AppInfo appInfo= GetAppByBundleID(packageName.Trim());
            if (appInfo == null)
            {
                return Version.GetVersionNum(null);
            }
            else
            {
                return Version.GetVersionNum(appInfo.Version);
            }
        }

        public string GetAppDownloadUrl()
        {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.DownloadUrl;
        }

        public string GetAppDownloadInfo()
        {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.DownloadInfo;
        }

        public string GetAppServerList()
        {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.List;
        }

        public int GetAppAdRate()
        {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.ShowRate ?? 0;
        }

        public int GetAppRedTime()
        {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.RedTime ?? 0;
        }

        public int GetTiliTime()
        {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            // Unlike the ad rate and red time, a missing entry falls back to the game-wide recover
            // time from GameConstantsConfig rather than 0.
            return GetAppByBundleID(packageName.Trim())?.TiliTime ?? ManagerMediator.ConfigManager.GameConstantsConfig.EveryoneTiLiRecoverTime;
        }

        public int GetMaxTiLiCount()
        {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            // The game-wide MaxTiLiCount is used only when no entry matches, not when the entry
            // holds 0.
            return GetAppByBundleID(packageName.Trim())?.MaxTiLiCount ?? ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount;
        }

        public string GetAppDebugVersion()
        {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.DebugVersion.Trim();
        }

        public string GetAppNextVersion()
        {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.NextVersion.Trim();
        }

        public bool GetAppIsQuick() {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            // A missing entry yields null, which never equals "1", so the result is false; only
            // the exact trimmed text 1 gives true.
            return GetAppByBundleID(packageName.Trim())?.IsQuick.Trim() =="1";
        }
        public string Parameters()
        {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.Parameters.Trim() ?? string.Empty;
        }

        public bool IsForceUpdate()
        {
            //读取配置
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();

            AppInfo appInfo = GetAppByBundleID(packageName.Trim());
            if(appInfo == null)
            {
                return false;
            }
            else
            {
                // Any trimmed value except "0" forces an update, so "2" and an empty string both
                // count as forced.
                return (appInfo.ForceUpdate.Trim() != "0");
            }
        }

        /// <summary>
        /// Compares the installed app version text with the next version read through
        /// ConfigManager.AppInfoConfig. With no entry the configured value is null and the result
        /// is false.
        /// </summary>
        public bool IsNextVersion()
        {
            //读取app版本号
            string appVersion = Common.Version.GetAndroidAppVersion();
            //读取配置
            string version = ConfigManager.AppInfoConfig.GetAppNextVersion();
            //如果版本号相同则是次次等版本
            return appVersion.Equals(version);
        }

        /// <summary>
        /// Static check of the raw, untrimmed package name against three fixed package names; it
        /// reads no instance data.
        /// </summary>
        public static bool isLBWan() {
            string packageName = com.bribevex.nativecode.NativeCodeGlobalInterface.GetPackageName();
            if ("com.garnerix.youcheng".Equals(packageName) || "com.garnerix.xuanzang".Equals(packageName) || "com.garnerix.lbw".Equals(packageName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for those fixed packages, or when the current entry is marked quick.
        /// </summary>
        public bool IsUpdateByBrowser()
        {
            return isLBWan() || this.GetAppIsQuick();
        }

        #endregion Public Function

        #region Private Function

        private void TouchDict()
        {
            // Skips when the lookup already exists, which makes the build one-time, or when
            // nothing was deserialized, which leaves the lookup null.
            if (_bundleIDInfoDict != null || _appMap == null)
            {
                return;
            }
            _bundleIDInfoDict = new Dictionary<string, AppInfo>(_appMap.Count);
            foreach (AppInfo appInfo in _appMap)
            {
                // For repeated BundleIDs the first entry in list order wins; later ones are
                // dropped silently instead of throwing from Add.
                if (ExistBundleID(appInfo.BundleID))
                {
                    continue;
                }
                _bundleIDInfoDict.Add(appInfo.BundleID, appInfo);
            }
        }

        #endregion Private Function

        [System.Serializable]
        public class AppInfo
        {
            #region Variables

            public string BundleID;
            public string FValue;
            public string ForceUpdate;
            public string ID;
            public string Version;
            public string DebugVersion;
            public string NextVersion;
            public string DownloadUrl;
            public string DownloadInfo;
            public string IsQuick;
            public string List;
            public int ShowRate;
            public int TiliTime;
            public int MaxTiLiCount;
            public int RedTime;
            public string Parameters;

            #endregion Variables
        }
    }
}
