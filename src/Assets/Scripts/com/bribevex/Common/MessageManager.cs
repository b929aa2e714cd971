/*
 * Decodes an activity server reply as UTF-8 JSON and drops it if errorCode is non-zero. Otherwise
 * it parses the same JSON again as the reply type chosen by msg.Type and passes the result to
 * ChipHandleMessage. It also provides a millisecond timestamp helper and an MD5 hex digest helper.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using com.bribevex.SDK.Http;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 活动消息分发：把活动服务器（commonTool.htm）的回复解析后交给 ChipHandleMessage 处理
    /// </summary>
    public class MessageManager : SingletonMonoBehaviour<MessageManager>
    {
        public void DispatchMessage(Message msg)
        {
            string json = Encoding.UTF8.GetString(msg.Payload);
            // Parsing as the base type reads only the shared error field, and the full reply is
            // parsed a second time below.
            ActivityGCBase gcBase = JsonUtility.FromJson<ActivityGCBase>(json);
            if (gcBase.errorCode != 0)
            {
                Debug.LogWarning("活动消息" + msg.Type + "失败，错误码：" + gcBase.errorCode);
                return;
            }
            switch (msg.Type)
            {
                case "PHONE_INIT":
                    ChipHandleMessage.HandleMessage(JsonUtility.FromJson<GCPhoneInit>(json));
                    break;
                case "PHONE_SIGN":
                    ChipHandleMessage.HandleMessage(JsonUtility.FromJson<GCPhoneSign>(json));
                    break;
                case "PHONE_DRAW":
                    ChipHandleMessage.HandleMessage(JsonUtility.FromJson<GCPhoneDraw>(json));
                    break;
                // Unknown message types are logged, not thrown.
                default:
                    Debug.LogWarning("未处理的消息：" + msg.Type);
                    break;
            }
        }

        public static long GetTimeStamp()
        {
            // Milliseconds elapsed since the Unix epoch, measured from the UTC clock.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds);
        }

        public static string GetMd5Sign(string str)
        {
            StringBuilder sign = new StringBuilder();
            byte[] hashBytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
            for (int i = 0; i < hashBytes.Length; i++)
            {
                // x2 writes two lowercase hex digits per byte, so the 16-byte MD5 hash becomes 32
                // characters.
                sign.Append(hashBytes[i].ToString("x2"));
            }
            return sign.ToString();
        }
    }
}
