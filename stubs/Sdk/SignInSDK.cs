// Stand-in for the channel's sign-in SDK (YingYongBao's WeChat and QQ sign-in, and the guest sign-in): no platform can
// be had, so it signs this device in, answering on the next frame with an account made from the platform and the
// device id. A WeChat/QQ sign-in answers with the SDK's data (the app version it signed in with); a guest gets none.
using System;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public static class SignInSDK
    {
        public const string PlatformGuest = "0";
        public const string PlatformQQ = "1";
        public const string PlatformWX = "2";

        /// <summary>Signs in on the platform; onSuccess gets the account and the SDK's data (null for a guest).</summary>
        public static void Login(string platform, Action<string, SDKData> onSuccess)
        {
            string account = AccountPrefix(platform) + SystemInfo.deviceUniqueIdentifier;
            SDKData data = platform == PlatformGuest ? null : new SDKData { version = Application.version };
            Debug.Log("[SignIn] " + account);
            SdkCallbacks.NextFrame(() => onSuccess(account, data));
        }

        private static string AccountPrefix(string platform)
        {
            switch (platform)
            {
                case PlatformQQ:
                    return "qq_";
                case PlatformWX:
                    return "wx_";
                case PlatformGuest:
                    return "guest_";
                default:
                    throw new ArgumentException("unknown sign-in platform " + platform);
            }
        }
    }
}
