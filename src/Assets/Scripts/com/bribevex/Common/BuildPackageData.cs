/*
 * Holds the settings passed to the packaging step (platform, channel, version, package and patch
 * types, SDK and project paths) and reads them from a JSON file at
 * PathUtils.BuildPackageDataFilePath.
 */
using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// 打包传递的数据
    /// </summary>
    public class BuildPackageData
    {
        /// <summary>
        /// 打包平台类型
        /// </summary>
        public int PlatformType;
        /// <summary>
        /// 渠道类型
        /// </summary>
        public int Channel;
        /// <summary>
        /// 版本号
        /// </summary>
        public string Version;

        /// <summary>
        /// 是否重新生成基础包
        /// </summary>
        public bool IsRenewGenerateBasePackage;

        /// <summary>
        /// 包类型
        /// </summary>
        public int PackageType;

        /// <summary>
        /// 目标SDK路径
        /// </summary>
        public string SdkPath;

        /// <summary>
        /// 工程路径
        /// </summary>
        public string ProjectPath;

        /// <summary>
        /// 热更新类型
        /// </summary>
        public int PatchType;

        /// <summary>
        /// Returns null when the file is missing or when parsing yields null, and logs an error in
        /// both cases, so callers must check the result for null before reading fields.
        /// </summary>
        public static BuildPackageData GetBuildPackageData()
        {
            if(!System.IO.File.Exists(PathUtils.BuildPackageDataFilePath))
            {
                LogManager.LogError("File not exist : ", PathUtils.BuildPackageDataFilePath);
                return null;
            }

            // JsonUtility fills the public fields by name: JSON keys with no matching field are
            // ignored, and fields with no key keep their defaults (0, false or null).
            var buildPackageData = UnityEngine.JsonUtility.FromJson<BuildPackageData>(System.IO.File.ReadAllText(PathUtils.BuildPackageDataFilePath));
            if (buildPackageData == null)
            {
                LogManager.LogError("无法加载", buildPackageData);
                return null;
            }

            return buildPackageData;
        }
    }

}
