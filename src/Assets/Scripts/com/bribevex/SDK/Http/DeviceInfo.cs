/*
 * Lazily creates one DeviceInfo on first access to Instance and reads Unity's device unique
 * identifier once in its constructor; later reads return that stored string.
 */
using UnityEngine;

namespace com.bribevex.SDK.Http
{
    /// <summary>
    /// 设备信息：设备唯一标识
    /// </summary>
    public class DeviceInfo
    {
        private static DeviceInfo _instance;

        public static DeviceInfo Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DeviceInfo();
                }
                return _instance;
            }
        }

        public readonly string udid;

        private DeviceInfo()
        {
            udid = SystemInfo.deviceUniqueIdentifier;
        }
    }
}
