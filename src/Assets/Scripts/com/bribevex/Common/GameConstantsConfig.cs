using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// 游戏常量配置
    /// </summary>
    [Serializable]
    public class GameConstantsConfig : JsonData
    {
        /// <summary>
        /// 每点体力恢复时间（秒），启动时以AppInfoConfig为准
        /// </summary>
        public int EveryoneTiLiRecoverTime;

        /// <summary>
        /// 体力上限，启动时以AppInfoConfig为准
        /// </summary>
        public int MaxTiLiCount;

        /// <summary>
        /// 手机碎片活动：每天免费抽奖次数
        /// </summary>
        public int PHONE_EVERYDAY_FREE_CHANCE_NUM;

        /// <summary>
        /// 手机碎片活动：每开几个红包得一次抽奖机会
        /// </summary>
        public int PHONE_EVERYDAY_OPEN_RED_PACKET_NUM;

        /// <summary>
        /// 手机碎片活动：每天看视频得抽奖机会的最大次数
        /// </summary>
        public int PHONE_EVERYDAY_VIDEO_CHANCE_NUM_MAX;

        /// <summary>
        /// 手机碎片活动：每天得抽奖机会的最大次数
        /// </summary>
        public int PHONE_UP_EVERYDAY_GAIN_CHANCE_NUM_MAX;

        /// <summary>
        /// 手机碎片兑换所需数量
        /// </summary>
        public int PHONE_FRAGMENT_EXCHANGE_MAX_NUM;

        /// <summary>
        /// 红包碎片兑换所需数量
        /// </summary>
        public int RED_PACKET_FRAGMENT_EXCHANGE_MAX_NUM;
    }
}
