// Stand-in for the analytics SDK that AllSDKManager reports to (events, user properties such as the level, sign-out):
// no analytics service can be had, so each report is written to the log and kept, in order, in Reports.
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.ChannelSDK
{
    public static class AnalyticsSDK
    {
        private static readonly List<string> s_Reports = new List<string>();

        /// <summary>Every report so far, oldest first.</summary>
        public static IReadOnlyList<string> Reports
        {
            get { return s_Reports; }
        }

        public static void Init(string appId)
        {
            Report("init " + appId);
        }

        public static void OnEvent(string eventId, string label)
        {
            Report("event " + eventId + " " + label);
        }

        public static void SetUserProperty(string key, string value)
        {
            Report("user " + key + "=" + value);
        }

        public static void Logout()
        {
            Report("logout");
        }

        private static void Report(string report)
        {
            s_Reports.Add(report);
            Debug.Log("[Analytics] " + report);
        }
    }
}
