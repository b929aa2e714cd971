/*
 * Serializable client-wide settings with no logic of their own. They cover the channel code,
 * crash-report and debug switches, the log report level, app ids, server URLs, the reference
 * resolution, waiting-UI and timeout durations, screen blur parameters and input throttling
 * thresholds.
 */
using System;
using UnityEngine;
namespace com.bribevex.Common
{
    [System.Serializable]
    public class ClientConfig : JsonData
    {
        #region Variables

        /// <summary>
        /// 填写渠道编码，CG不需要填
        /// 不同渠道可以读取不同主UI的配置
        /// </summary>
        public string Channel;

        public bool BuglyDebugMode;

        /// <summary>
        /// Debug,Info,Warn,Error
        /// </summary>
        public string AutoReportLogLevel;

        public string BuglyAppIDForAndroid;

        public string BuglyAppIDForIOS;

        public string Wechatappid;

        public string WechatappSecretst;

        public bool IsEnableDebug;

        public bool DebugLogInReleaseBuild;

        public string CDNServerBaseURL;
        public string DownloadServerBaseURL;

        /// <summary>
        /// 上传日志服务器路径
        /// </summary>
        public string UploadServerBaseURL;

        public Vector2 DatumResolution;

        public float ShowWaitServerUITime;

        public float LiuHaiScreenEdgeDistance;

        /// <summary>
        /// CG登陆成功后 显示等待菊花的时间
        /// 因为CG登陆中台有自己的UI 选角界面有延迟 
        /// 虽然会有等待界面 但是还需要等
        /// </summary>
        public float ShowWaitServerUITimeAfterCGLogin;

        public float WaitServerResponseTimeout;

        /// <summary>
        /// ShowScreenBlur is a plain flag; the down-sample count, spread size and iteration count
        /// beside it are kept even when it is false.
        /// </summary>
        public bool ShowScreenBlur;
        public int ScreenBlurDownSampleNum;
        public float ScreenBlurSpreadSize;
        public int ScreenBlurIterations;

        /// <summary>
        /// 与服务器消息最小发送间隔
        /// </summary>
        public float MinSendMessageInterval;

        /// <summary>
        /// 允许的最小点击间隔
        /// 0.03 短点32次/s 0.05 20次/s
        /// </summary>
        public float MinClickInterval;

        /// <summary>
        /// 点击识别滑动的最小时间
        /// </summary>
        public float ClickSwipeTimeSensitivity;

        /// <summary>
        ///点击识别滑动的最小距离
        /// </summary>
        public float ClickSwipeDistanceSensitivity;

        #endregion Variables
    }
}
