/*
 * Reads the installed app version and turns "major.minor.patch" strings into ints that can be
 * compared. Each part takes two decimal digits, so comparisons follow version order while every
 * part stays below 100.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 版本号："主.次.修订"，比较时转成数字
    /// </summary>
    public static class Version
    {
        public static string GameVersion
        {
            get { return GetAndroidAppVersion(); }
        }

        /// <summary>
        /// 安装包的版本号
        /// </summary>
        public static string GetAndroidAppVersion()
        {
            return Application.version;
        }

        /// <summary>
        /// 版本号转数字（1.2.3 → 10203），null为安装包的版本
        /// </summary>
        public static int GetVersionNum(string version = null)
        {
            if (null == version)
            {
                version = GetAndroidAppVersion();
            }

            var num = 0;
            var parts = version.Trim().Split('.');
            for (var i = 0; i < 3; ++i)
            {
                int part;
                // Parts that are missing or not numbers count as 0, and parts after the third are
                // ignored. Example: "2.10" gives 2, then 210, then 21000; "1.2.a" gives 10200.
                num = num * 100 + (i < parts.Length && int.TryParse(parts[i], out part) ? part : 0);
            }
            return num;
        }
    }
}
