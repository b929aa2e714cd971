/*
 * Derives screen measures from Screen and the configured design resolution; every property reads
 * both afresh on each access.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 屏幕设备：当前分辨率与设计分辨率（ClientConfig.DatumResolution）的比例
    /// </summary>
    public class ScreenDevice
    {
        public Vector2 CurrentResolution
        {
            get { return new Vector2(Screen.width, Screen.height); }
        }

        public Vector2 DatumResolution
        {
            get { return ManagerMediator.ConfigManager.ClientConfig.DatumResolution; }
        }

        public bool IsLandscape
        {
            get { return Screen.width > Screen.height; }
        }

        /// <summary>
        /// 高宽比
        /// </summary>
        public float ScreenAspectRatio
        {
            // For example, a 1080x2340 portrait screen gives 2340 / 1080 = 2.17, while a 720x1280
            // design gives 1.78, so ScreenRatioDiff is about 0.39 and IsOverScale is true.
            get { return Screen.height / (float)Screen.width; }
        }

        public float DatumAspectRatio
        {
            get { return DatumResolution.y / DatumResolution.x; }
        }

        public float ScreenRatioDiff
        {
            get { return ScreenAspectRatio - DatumAspectRatio; }
        }

        /// <summary>
        /// 屏幕比设计分辨率更长
        /// </summary>
        public bool IsOverScale
        {
            get { return ScreenRatioDiff > 0; }
        }

        /// <summary>
        /// 刘海屏：屏幕安全区比屏幕小
        /// </summary>
        public bool IsNotchInScreen
        {
            get { return Screen.safeArea.height < Screen.height || Screen.safeArea.width < Screen.width; }
        }

        /// <summary>
        /// 屏幕像素 / 设计像素
        /// </summary>
        public float ScreenScale
        {
            // The smaller axis ratio wins, so design content fits both ways: for 1080x2340 against
            // 720x1280, min(1.5, 1.83) = 1.5, and UIScreenScale is then about 0.67.
            get { return Mathf.Min(Screen.width / DatumResolution.x, Screen.height / DatumResolution.y); }
        }

        /// <summary>
        /// 设计像素 / 屏幕像素
        /// </summary>
        public float UIScreenScale
        {
            get { return 1 / ScreenScale; }
        }
    }
}
