using UnityEngine;
namespace com.bribevex.Common
{
    /// <summary>
    ///浴火重生玩法配置
    /// </summary>
    public class BossMaginotConstantsConfig : JsonData
    {
        /// <summary>
        /// //战斗场景ID（4配置）
        /// </summary>
        public int BATTLE_SCENE_ID;
        /// <summary>
        /// //击杀boss奖励的道具ID（39配置）
        /// </summary>
        public int BATTLE_REWARD_ITEM_ID;
        /// <summary>
        /// //击杀boss奖励的道具个数（1配置）
        /// </summary>
        public int BATTLE_REWARD_ITEM_COUNT;
        /// <summary>
        /// //击杀boss随机英雄声望奖励英雄数量（1配置）
        /// </summary>
        public int BATTLE_REWARD_SHENG_WANG;
        /// <summary>
        /// //怪物ID（1125配置）
        /// </summary>
        public int BOSS_MONSTER_ID;
        /// <summary>
        /// //怪物阵位（1配置）
        /// </summary>
        public int MONSTER_POSITION;
        /// <summary>
        /// //怪物初始等级（1配置）
        /// </summary>
        public int MONSTER_INIT_LEVEL;
        /// <summary>
        /// //怪物初始星级（1配置）
        /// </summary>
        public int MONSTER_STAR_LEVEL;
        /// <summary>
        /// //个人击杀720
        /// </summary>
        public int KILL_BOSS_GIVE_RANDOM_ID;
        /// <summary>
        /// //玩家死亡复活时间（1配置）
        /// </summary>
        public int PLAYER_REVIVE_TIME;
        /// <summary>
        /// //击杀boss奖励钻石（1000配置）
        /// </summary>
        public int BOSS_DIE_REWARD_DIAMOND;
        /// <summary>
        /// //boss死亡随机击杀750
        /// </summary>
        public int BOSS_DIE_REWARD_GIVE_RANDOM_ID;
        /// <summary>
        /// //每天可劫财次数（2配置）
        /// </summary>
        public int ROB_MONEY_TIME;
        /// <summary>
        /// //每次战斗可劫财个数（1配置）
        /// </summary>
        public int ROB_MONEY_COUNT;
        /// <summary>
        /// //劫财最小值（10000配置）
        /// </summary>
        public int ROB_MONEY_MIN;
        /// <summary>
        /// //劫财最大值（1000000配置）
        /// </summary>
        public int ROB_MONEY_MAX;
        /// <summary>
        /// //劫财时增加道具的ID(39配置)
        /// </summary>
        public int ROB_MONEY_ITEM_ID;
        /// <summary>
        /// //劫财时增加道具的数量(3配置)
        /// </summary>
        public int ROB_MONEY_ITEM_COUNT;
        /// <summary>
        /// //劫财时增加道具的概率(5000配置)
        /// </summary>
        public int ROB_MONEY_ITEM_PROBABILITY;
        /// <summary>
        /// //宝箱等待时间（18000配置）
        /// </summary>
        public int OPEN_BOX_BASIC_TIME;
        /// <summary>
        /// //奖励包ID---893
        /// </summary>
        public int OPEN_BOX_GIVE_RANDOM_ID;
        /// <summary>
        /// //boss减弱状态标示
        /// </summary>
        public int BOSS_WEAKEN_LEVEL;
        /// <summary>
        /// //boss成长最高等级（20配置）
        /// </summary>
        public int BOSS_GROW_MAX_LEVEL;
        /// <summary>
        /// //boss排行榜最高排名（50配置）
        /// </summary>
        public int BOSS_RANK_MAX_PLAYER;
        /// <summary>
        /// //离线战报显示前3名
        /// </summary>
        public int OFFLINE_BATTLE_REWARD_COUNT;
        /// <summary>
        /// //宝箱奖励显示前3名
        /// </summary>
        public int OPEN_BOX_REWARD_SHOW_PINJI;
    }
}
