/*
 * Init returns at once on any platform other than iOS. On iOS it only writes a log line, and
 * nothing is scheduled here.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// iOS本地推送：只有iOS包有推送，其它平台初始化什么也不做
    /// </summary>
    public static class IOSNotificationManager
    {
        public static void Init()
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                return;
            }
            LogManager.Log("IOSNotificationManager.Init");
        }
    }
}
