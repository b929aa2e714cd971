/*
 * Builds signed JSON requests for the phone activity and posts them to the server. CGBase holds
 * the action path and the signing key, and logs each outgoing message when the red-packet log
 * switch is on. CGCommonToolBase does the actual post to the common tool endpoint and picks the
 * action by path. Each of the three phone requests fills its fields and signature in its
 * constructor, so a message is ready to send as soon as it is built.
 */
using System.Text;
using com.bribevex.SDK.Http;
using com.bribevex.SDK.RedPacket;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 网络消息基类
    /// </summary>
    public class CGBase
    {
        /// <summary>
        /// Action name. It is appended to the request URL and also passed to NetworkManager as the
        /// message key, so each subclass must set it in its constructor before SendMessage runs.
        /// </summary>
        protected string path;
        protected string url = "http://203.0.113.10:8200/";
        /// <summary>
        /// Appended last to the string that is hashed into each request's sign.
        /// </summary>
        protected string Md5Key = "YOUR_APP_KEY";

        /// <summary>
        /// Only logs here. Subclasses call it first and then do the actual post.
        /// </summary>
        public virtual void SendMessage(int timeout = 5000)
        {
            if (RedPacketManager.Instance.isOpenLog)
            {
                Debug.Log("向服务器发送" + path + " " + JsonUtility.ToJson(this));
            }

            ManagerMediator.TaskQueueManager.DelayAction(() => { }, 1.5f);
        }
    }
    
    public class CGCommonToolBase : CGBase
    {
        public override void SendMessage(int timeout = 5000)
        {
            base.SendMessage(timeout);
            // JsonUtility writes only public fields, so the body carries redPackId, gamePackage,
            // level, timestamp and sign, while the protected path, url and key stay out of it. The
            // timeout defaults to 5000.
            NetworkManager.SendMessage(ConfigManager.AppInfoConfig.ServerBaseURL + "commonTool.htm?action=" + path, path, Encoding.UTF8.GetBytes(JsonUtility.ToJson(this)), timeout);
        } 
    }
    /// <summary>
    /// 初始化手机活动
    /// </summary>
    public class CGPhoneInit : CGCommonToolBase
    {
        public string redPackId;

        public string gamePackage;

        public int level;

        public long timestamp;

        public string sign;

        public CGPhoneInit(int _level)
        {
            path = "PHONE_INIT";
            redPackId = RedPacketManager.Instance.playerId;
            gamePackage = Application.identifier;
            level = _level;
            timestamp = MessageManager.GetTimeStamp();
            // The sign is the MD5 of gamePackage, level, redPackId, timestamp and key joined in
            // that order with no separators. Changing any of these public fields after
            // construction leaves the sign describing the old values.
            sign = MessageManager.GetMd5Sign(gamePackage + level + redPackId + timestamp + Md5Key);
        }
    }
    /// <summary>
    /// 请求通用红包签到时器信息
    /// </summary>
    public class CGPhoneSign:CGCommonToolBase
    {
        public string redPackId;

        public string gamePackage;

        public int level;

        public long timestamp;

        public string sign;
        /// <summary>
        /// 请求通用红包签到时器信息
        /// </summary>
        /// <param name="_level"></param>

        public CGPhoneSign(int _level)
        {
            // Built the same way as the init request; only the path differs.
            path = "PHONE_SIGN";
            redPackId = RedPacketManager.Instance.playerId;
            gamePackage = Application.identifier;
            level = _level;
            timestamp = MessageManager.GetTimeStamp();
            sign = MessageManager.GetMd5Sign(gamePackage + level + redPackId + timestamp + Md5Key);
        }
    }
    /// <summary>
    /// 通用红包抽奖请求
    /// </summary>
    public class CGPhoneDraw:CGCommonToolBase
    {
        public string redPackId;

        public string gamePackage;

        public int level;

        public long timestamp;

        public string sign;

        public CGPhoneDraw(int _level)
        {
            // Built the same way as the init request; only the path differs.
            path = "PHONE_DRAW";
            redPackId = RedPacketManager.Instance.playerId;
            gamePackage = Application.identifier;
            level = _level;
            timestamp = MessageManager.GetTimeStamp();
            sign = MessageManager.GetMd5Sign(gamePackage + level + redPackId + timestamp + Md5Key);
        }
    }
}
