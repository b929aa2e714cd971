// Stand-in for the device layer of the phone build: what this machine reports as the platform, model, system and
// device id, its address on the local network, and quitting the app.
using System;
using System.Net;
using System.Net.Sockets;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class PlatformDevice : UnitySingletonPersistent<PlatformDevice>
    {
        public string Platform
        {
            get { return Application.platform.ToString(); }
        }

        public string DeviceModel
        {
            get { return Environment.MachineName; }
        }

        public string OperatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public string Udid
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }

        public string GetIp()
        {
            foreach (var address in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address.ToString();
                }
            }
            return IPAddress.Loopback.ToString();
        }

        public void QuitApp()
        {
            Application.Quit();
        }
    }
}
