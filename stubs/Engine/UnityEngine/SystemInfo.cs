// Stand-in for UnityEngine's SystemInfo: the device this player runs on.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return (Environment.MachineName + "-" + Environment.UserName).ToLowerInvariant(); }
        }

    }
}
