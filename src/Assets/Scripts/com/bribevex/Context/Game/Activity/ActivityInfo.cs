/*
 * Serializable data shapes for activity features, all nested in ActivityInfo: a piggy bank record
 * with rent, time and task entries, plus ranking, red-packet, newcomer-award and friend records
 * and a red-packet receive-type enum. The types hold only public fields and no behaviour, so
 * reading and writing them happens elsewhere. Nesting mirrors how the data is grouped, for example
 * PiggyBank holding a TimeData and lists of RaiseRentData and TaskData.
 */
using System.Collections.Generic;
using com.bribevex.Context.Game.MainLogic;
using UnityEngine;


namespace com.bribevex.Context.Game.Activity {

    #region ActivityEvents
    /// <summary>
    /// A container only: it has no fields of its own, and each nested class carries
    /// System.Serializable so its public fields can be serialized.
    /// </summary>
    [System.Serializable]
    public class ActivityInfo {
        //小猪存钱罐
        [System.Serializable]
        public class PiggyBank   {
            
            public int money;
            public int level;
            /// <summary>
            /// These lists have no initializer, so a PiggyBank created with new starts with
            /// raiseRentData and taskData set to null, not empty.
            /// </summary>
            public List<RaiseRentData> raiseRentData;
            public TimeData timeData;
            public List<TaskData> taskData;
        }
        [System.Serializable]
        public class TimeData
        {
            public int freeRentCount;
            public long freeRentMs;

            public int videoRentCount;

            public int raiseRentCount;
            public int videoRent;
        }
        [System.Serializable]
        public class RaiseRentData
        {
            public int id;
            public long time;
        }
        [System.Serializable]
        public class TaskData
        {
            public int id;
            public int curNumber;
            /// <summary>
            /// The status is kept as a string, unlike the numeric ids beside it, and its accepted
            /// values are not defined here.
            /// </summary>
            public string status;
        }
        [System.Serializable]
        public class ServerDailyTaskData
        {
            public string type;
            public int curNumber;
        }
        [System.Serializable]
        public class NewerAwardProgress
        {
            /*进度序号*/
            public int id;
            /*进度数量*/
            public int count;
        }
        [System.Serializable]
        public class NewerAwardRecord
        {
            /*领过奖的*/
            public int taskId;
            /// <summary>
            /// Time values in these records (noticeTime, receiveTime, RaiseRentData.time,
            /// TimeData.freeRentMs) are long, while counts and ids are int.
            /// </summary>
            public long noticeTime;
        }
        [System.Serializable]
        public class RankList
        {
            public int id;
            public int createDay;
        }
        [System.Serializable]
        public class RedPacketRecordVO
        {
            public string receiveType;
            public int amount;
            public int realyAmount;
            public long receiveTime;
        }

        [System.Serializable]
        public class FriendRec
        {
            public int targetPlayerId;
            /// <summary>
            /// The target's profile and game data are held as nested WeixinData and GameData
            /// objects rather than flattened into FriendRec's own fields.
            /// </summary>
            public WeixinData targetWeixinData;
            public GameData targetData;
        }

        [System.Serializable]
        public class GameData {
            
            /// <summary>
            /// 等级
            /// </summary>
            public int level;
        }
        [System.Serializable]
        public class WeixinData
        {
            public string avatar;
            public string nickName;
        }

        [System.Serializable]
        public class FriendVO {
            public List<int> taskIds;
        }

        [System.Serializable]
        public class FriendEntity
        {
            /// <summary>
            /// 好友等级
            /// </summary>
            public int level;

            /// <summary>
            /// 微信登录
            /// </summary>
            public int weixin;
        }

        [System.Serializable]
        public class RankData
        {
            /// <summary>
            /// 创建天数
            /// </summary>
            public int createDay;

            /// <summary>
            /// 排行榜id
            /// 1. 烧钱排行榜
            /// 2. 进度排行榜
            /// 3. 爆金币排行榜
            /// </summary>
            public int id;
        }

        /*红包领取类型*/
        public enum RedPacketReceiveType
        {
            /// <summary>
            /// Values are set explicitly from 1 to 16, so a default or zero RedPacketReceiveType
            /// matches no named member.
            /// </summary>
            GARAGE_LEVEL_UP = 1,//车库升级
            VIDEO = 2,//看广告
            RANDOM_GOLD = 3,//随机奖励
            ZHUAN_PAN = 4,//转盘
            TRIGGER = 5,//红包雨
            RENTER_EVENT = 6,//租赁
            BONUS = 7,//红利
            GUIDE = 8,//引导
            ACTIVITY = 9,//活动
            HUNDRED_BASE = 10,//百分池空投
            DAILY_SHARE = 11,//每日分享
            FRIEND_HELP = 12,//好友救援
            FRIEND_BIND = 13,//好友绑定
            INVITE = 14,//好友邀请
            FRIEND_LEVEL_UP = 15,//好友升级
            CASH_OUT = 16
        }
    }



    #endregion
}
