using System.Collections.Generic;
using static com.bribevex.Context.Game.Activity.ActivityInfo;
using com.bribevex.SDK.Http;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Base of every response type in this file; errorCode is inherited by all of them.
    /// </summary>
    public class ActivityGCBase
    {
        Message message;

        public int errorCode;

        public void SetMessage(byte[] bytes)
        {
        }
    }

    /// <summary>
    /// Activity login reply, carrying the player's starting state (level, gold, piggy bank, money,
    /// bonus) in one message.
    /// </summary>
    public class GCPlayerLogin : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 红包活动账号的唯一ID
        /// </summary>
        public string redPackId;
        public string name;
        public int level;//从0开始
        /// <summary>
        /// 头像资源下载地址
        /// </summary>
        public string icon;
        public long gold;
        public long serverTime;//服务器时间
        public bool showRent;
        public long garageRent;
        public PiggyBank piggyBank;
        public int money;
        public string bonus;
    }
    /// <summary>
    /// 通知升级
    /// </summary>
    public class GCGarageLevelUp : ActivityGCBase
    {
        public int playerId;
        public long gold;
        public int level;//从0开始
        public int carId;
        public int rewardGold;
        public int rewardCoin;
        /// <summary>
        /// 未使用
        /// </summary>
        public int triggerAmount;
    }

    /// <summary>
    /// 领取收取的金币
    /// </summary>
    public class GCGarageRent : ActivityGCBase
    {
        public int playerId;
        public int goldRent;//点击收取游戏房租后，游戏金币的收取量
        public int triggerAmount;//红包金额的领取量
        /// <summary>
        /// An int, so it holds at most 2147483647 ms, about 24.8 days; every other Ms field in this
        /// file is a long.
        /// </summary>
        public int lastRentMs;//领取完成后为0，点击再次生成后出发生成时间
        /// <summary>
        /// The same task list type is returned by the rent, video red packet, time gold, video gold
        /// and online time replies.
        /// </summary>
        public List<TaskData> piggyBankTaskData;

    }

    /// <summary>
    /// 看视频领红包
    /// </summary>
    public class GCVedioRedPacket : ActivityGCBase
    {
        public int playerId;
        public int amount;

        public List<TaskData> piggyBankTaskData;
    }


    /// <summary>
    /// 通知兑换(未使用的结构)
    /// </summary>
    public class GCGarageFixedRent : ActivityGCBase
    {
        public int playerId;
        public int gold;//剩余金币
        public int triggerAmount;
        public int rentCollectionGoldCount;//进度收集金币
    }

    /// <summary>
    /// 领取time金币buff
    /// </summary>
    public class GCGarageRentTimeBuff : ActivityGCBase
    {
        public int playerId;
        public int rentBuffCount;
        public long rentBuffStartMs;//从领取时间开始，之前生成收取的全部摧毁
    }

    /// <summary>
    /// 升级抽车,可能增加money和道具碎片
    /// </summary>
    public class GCCarZhaoMu : ActivityGCBase
    {
        public int playerId;
        public int level;
        /// <summary>
        /// 道具的id
        /// </summary>
        public int templateId;
        /// <summary>
        /// 增加money或者道具碎片数量
        /// </summary>
        public int carId;
    }

    /// <summary>
    /// 每领取一个等级红包，领取等级+1
    /// </summary>
    public class GCReceiveLevelUpRedPack : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// Counts claims before this request, so 0 means this reply is for the first free claim.
        /// </summary>
        public int receiveLevel;//截止到本次请求之前的免费领取的次数
        public int amount;
    }

    /// <summary>
    /// 领取随机金币
    /// </summary>
    public class GCReceiveRandomGold : ActivityGCBase
    {
        public int playerId;
        public string type;//领取的类型
        /// <summary>
        /// 领取的金币数
        /// </summary>
        public int amount;
        /// <summary>
        /// Also counted before this request: 2 means two video claims came earlier.
        /// </summary>
        public int receiveRandomGoldCount;//截止到本次请求之前的视频领取的次数
    }

    /// <summary>
    /// 领取time金币
    /// </summary>
    public class GCReceiveTimeGold : ActivityGCBase
    {
        public int playerId;
        public int gold;
        public int receiveGoldCount;//当前事件类型，已领取的次数
        public long receiveGoldMs;
        public int videoGold;
        public List<TaskData> piggyBankTaskData;
    }

    /// <summary>
    /// 领取视频金币
    /// </summary>
    public class GCReceiveVideoGold : ActivityGCBase
    {
        public int playerId;
        public int videoRewardCount;//视频当天领取的次数
        public long videoGold;//视频领取的金币
        public List<TaskData> piggyBankTaskData;
    }

    /// <summary>
    /// 响应抽奖活动
    /// </summary>
    public class GCLuckyZhuanPan : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 领取的奖品的ID
        /// </summary>
        public int templateId;
        /// <summary>
        /// 价值
        /// </summary>
        public int rewardValue;
        /// <summary>
        /// 领取后的免费次数
        /// </summary>
        public int energy;
        /// <summary>
        /// 恢复满所有能量，相对与服务器的时间，剩余的毫秒
        /// </summary>
        public long energyRecoverMs;
    }

    /// <summary>
    /// 每日红包活动,响应
    /// </summary>
    public class GCDailyBonus : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 昨日排行榜奖金
        /// </summary>
        public double yesterdayBonus;
        /// <summary>
        /// 领取红包的历史奖金
        /// </summary>
        public double historyBonus;
        /// <summary>
        /// 通知单笔奖金
        /// </summary>
        public float bonus;
        /// <summary>
        /// 领取红包的人数
        /// </summary>
        public int bonusPerson;
        /// <summary>
        /// 每日放的新的红包
        /// </summary>
        public int newPerson;
        /// <summary>
        /// 每日登陆后的，等待抢的红包
        /// </summary>
        public int waitPerson;
        /// <summary>
        /// 每日红包数量倒计时
        /// 当大于1小时后，通知领取红包进度
        /// </summary>
        public float bonusProgress;
        public RankList[] newRankList;
    }
    /// <summary>
    /// 领取触发式红包
    /// </summary>
    public class GCReceiveTriggerRedPack : ActivityGCBase
    {
        public int playerId;
        public int receiveLevel;
        public int amount;
    }
    /// <summary>
    /// 领取体力，responce.amount是通知领取体力
    /// </summary>
    public class GCReceiveEnergy : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 最新的体力数
        /// </summary>
        public int energy;
        /// <summary>
        /// 体力领取多少个
        /// </summary>
        public int totalEnergy;
        /// <summary>
        /// 恢复满所有能量，相对与服务器的时间，剩余的毫秒
        /// </summary>
        public long energyRecoverMs;
    }
    /// <summary>
    /// 每次领取红包
    /// </summary>
    public class GCReceiveOnceRedPack : ActivityGCBase
    {
        public int playerId;
        public int receiveLevel;
        public int amount;
    }
    /// <summary>
    /// 展示红包奖励
    /// </summary>
    public class GCShowRedPackAmount : ActivityGCBase
    {
        /// <summary>
        /// 流水记录表的玩家ID
        /// </summary>
        public int playerId;
        /// <summary>
        /// 最终红包现金值
        /// </summary>
        public int amount;
        /// <summary>
        /// 红包来源类型
        /// </summary>
        public string receiveType;
    }

    /// <summary>
    /// 收取房租
    /// </summary>
    public class GCRent : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 收取的房租金额
        /// </summary>
        public int rentMoney;
        /// <summary>
        /// 拥有的金额
        /// </summary>
        public int money;
        /// <summary>
        /// 领取红包的次数
        /// </summary>
        public int level;

        public TimeData timeData;
    }
    /// <summary>
    /// 设置房租提升管理员
    /// </summary>
    public class GCSetRaiseRent : ActivityGCBase
    {
        /// <summary>
        /// 角色Id
        /// </summary>
        public int playerId;
        /// <summary>
        /// 设置涨租金倒计时时间
        /// </summary>
        public TimeData timeData;
        /// <summary>
        /// 管理员立方面数据
        /// </summary>
        public List<RaiseRentData> raiseRentData;
    }

    /// <summary>
    /// 能否设置房租提升管理员
    /// </summary>
    public class GCGetRaiseRent : ActivityGCBase
    {
        /// <summary>
        /// 角色Id
        /// </summary>
        public int playerId;
        /// <summary>
        /// 收取的房租金额
        /// </summary>
        public int rentMoney;
        /// <summary>
        /// 拥有的金额
        /// </summary>
        public int money;
        /// <summary>
        /// 领取红包的次数
        /// </summary>
        public int level;
        /// <summary>
        /// 管理员立方面数据
        /// </summary>
        public List<RaiseRentData> raiseRentData;
    }


    /// <summary>
    /// 领取任务列表
    /// </summary>
    public class GCReceiveTask : ActivityGCBase
    {
        /// <summary>
        /// rentMoney, money and level are documented the same way as in GCRent, GCGetRaiseRent and
        /// GCVideoRent.
        /// </summary>
        public int playerId;
        /// <summary>
        /// 收取的房租金额
        /// </summary>
        public int rentMoney;
        /// <summary>
        /// 拥有的金额
        /// </summary>
        public int money;
        /// <summary>
        /// 领取红包的次数
        /// </summary>
        public int level;

        public List<TaskData> taskData;
    }
    /// <summary>
    /// 房租每日多倍视屏领取
    /// </summary>
    public class GCVideoRent : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 收取的房租金额
        /// </summary>
        public int rentMoney;
        /// <summary>
        /// 拥有的金额
        /// </summary>
        public int money;
        /// <summary>
        /// 领取红包的次数
        /// </summary>
        public int level;

    }
    /// <summary>
    /// 游戏在线时间
    /// </summary>
    public class GCOnlineTime : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 今天玩玩超时
        /// </summary>
        public long todayOnlineLongestMs;
        /// <summary>
        /// 任务数据
        /// </summary>
        public List<TaskData> piggyBankTaskData;
    }
    /// <summary>
    /// 迎财神
    /// </summary>
    public class GCWelComeXingYe : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 上一次收取时间
        /// </summary>
        public long greetWealthMs;
        /// <summary>
        /// 获得的金额
        /// </summary>
        public int amount;
    }
    /// <summary>
    /// 初始化手机活动
    /// </summary>
    public class GCPhoneInit : ActivityGCBase
    {
        public int playerId;
        public int signDay;
        public long signMs;
        public int drawCount;
        public int redPackChip;
        public int phoneChip;
        /// <summary>
        /// 下一个领取时间点
        /// </summary>
        public long serverTime;
    }
    /// <summary>
    /// 手机签到
    /// </summary>
    public class GCPhoneSign : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 补充数量（手机碎片）
        /// </summary>
        public int rewardNum;
        /// <summary>
        /// 真实签到天数
        /// </summary>
        public int signDay;
        /// <summary>
        /// 签到下次领取的时间戳
        /// </summary>
        public long signMs;
    }
    /// <summary>
    /// 手机抽奖
    /// </summary>
    public class GCPhoneDraw : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 奖励类型
        /// </summary>
        public string rewardType;
        /// <summary>
        /// 奖励数量
        /// </summary>
        public int rewardNum;
        /// <summary>
        /// 抽奖位置（base0）
        /// </summary>
        public int pos;
    }

    /// <summary>
    /// 初始化每日超市活动
    /// </summary>
    public class GCServerGiftInit : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 进度
        /// </summary>
        public List<ServerDailyTaskData> progress;
        /// <summary>
        /// 已领取ids
        /// </summary>
        public List<int> receivedIds;
        /// <summary>
        /// 已领取数量
        /// </summary>
        public int rewardNum;
        /// <summary>
        /// 创建时间
        /// </summary>
        public long createTime;
    }
    /// <summary>
    /// 领取平台超市
    /// </summary>
    public class GCServerGift : ActivityGCBase
    {
        /// <summary>
        /// Same fields as GCServerGiftInit.
        /// </summary>
        public int playerId;
        /// <summary>
        /// 进度
        /// </summary>
        public List<ServerDailyTaskData> progress;
        /// <summary>
        /// 已领取ids
        /// </summary>
        public List<int> receivedIds;
        /// <summary>
        /// 已领取数量
        /// </summary>
        public int rewardNum;
        /// <summary>
        /// 创建时间
        /// </summary>
        public long createTime;
    }

    /// <summary>
    /// 领取新手奖励
    /// </summary>
    public class GCNewerAward : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 当前轮次，响应时的轮次
        /// </summary>
        public int round;
        /// <summary>
        /// 下一个轮次
        /// </summary>
        public int nextRound;
        /// <summary>
        /// 刮刮乐现在的状态
        /// </summary>
        public List<NewerAwardProgress> drawData;
    }
    /// <summary>
    /// 新手奖励进度
    /// </summary>
    public class GCNewerAwardProgress : ActivityGCBase
    {
        public int playerId;
    }
    /// <summary>
    /// 新手奖励领取记录
    /// </summary>
    public class GCNewerAwardRecord : ActivityGCBase
    {
        public int playerId;
        public List<NewerAwardRecord> records;
    }
    /// <summary>
    /// 随机事件初始化
    /// </summary>
    public class GCRandomEventInit : ActivityGCBase
    {
        public int playerId;
        public int renterEventCount;
        public int renterEventId;
        public int renterEventValue;
        public long gold;
    }
    /// <summary>
    /// 随机事件领取扣钱金币的奖励
    /// </summary>
    public class GCRandomEventKouGold : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 扣除的金额，扣了钱也显示了金额
        /// </summary>
        public long gold;
    }

    /// <summary>
    /// 随机事件领取奖励后刷新
    /// </summary>
    public class GCRandomEventResult : ActivityGCBase
    {
        public int playerId;
        public int renterEventId;
        public int renterEventValue;
        /// <summary>
        /// gold is a long here, as in GCRandomEventInit and GCRandomEventKouGold.
        /// </summary>
        public long gold;
    }
    /// <summary>
    /// 100元活动玩家信息
    /// </summary>
    public class GCHundredCashInfo : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 剩余可提现额度。红包提现和系统扣款加起来都闲暇这个额度
        /// </summary>
        public int money;
        /// <summary>
        /// 好友数量
        /// </summary>
        public int friendNum;
        /// <summary>
        /// 提现状态
        /// </summary>
        public List<RedPacketRecordVO> records;
    }
    /// <summary>
    /// 100元分享
    /// </summary>
    public class GCHundredCashShare : ActivityGCBase
    {
        public int playerId;
        public int money;
        /// <summary>
        /// 总的累计提现额度
        /// </summary>
        public int totalMoney;
        /// <summary>
        /// A single record, unlike the records list in GCHundredCashInfo.
        /// </summary>
        public RedPacketRecordVO record;
    }

    /// <summary>
    /// 邀请系统初始化
    /// </summary>
    public class GCFriendInit : ActivityGCBase
    {
        public int playerId;
        public List<FriendRec> friendList;
        public List<RedPacketRecordVO> moneyRecords;
        public FriendVO friendVO;
        public List<int> cashOutTemplateId;
        public int money;
    }
    /// <summary>
    /// 攀亲戚成功。
    /// </summary>
    public class GCFriendInviteSuccess : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// Holds a single FriendEntity, not a list.
        /// </summary>
        public FriendEntity friendList;
    }
    /// <summary>
    /// 金币兑换差价红包
    /// </summary>
    public class GCCasinoCoinExchange : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 金币兑换入口，每日使用次数
        /// </summary>
        public int casinoGoldExchangeCount;
        public int casinoVideoExchangeCount;
        /// <summary>
        /// A long, like the other Ms fields, while the two counters beside it are ints.
        /// </summary>
        public long casinoVideoExchangeMs;
        public int rewardCoin;
    }
    /// <summary>
    /// 下注
    /// </summary>
    public class GCCasinoCoinBet : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 下注成功，true：红包掉落失败false：下注失败
        /// </summary>
        public bool betResult;
        /// <summary>
        /// 增加的差价红包数量
        /// </summary>
        public int rewardCoin;
        public int casinoVideoReward;
        /// <summary>
        /// 总的金币数
        /// </summary>
        public int coin;
    }
    /// <summary>
    /// 下注视屏领取差价红包
    /// </summary>
    public class GCCasinoCoinBetVideo : ActivityGCBase
    {
        public int playerId;
        public int casinoVideoReward;
        /// <summary>
        /// 视屏领取今日的下注领取的红包次数
        /// </summary>
        public int casinoBetVideoRewardCount;
        public int coin;
    }

    /// <summary>
    /// 排行榜初始化
    /// </summary>
    public class GCRankInit : ActivityGCBase
    {
        public int playerId;
        public List<RankData> rankList;
    }

    /// <summary>
    /// 红包初始化
    /// </summary>
    public class GCRedPacketSign : ActivityGCBase
    {
        public int playerId;
        public int redPacketSignCount;
        public long redPacketSignMs;
        /// <summary>
        /// Both Ms fields are longs; the sign count is an int.
        /// </summary>
        public long redPacketAppointmentMs;
    }

    /// <summary>
    /// 红包领取
    /// </summary>
    public class GCRedPacketLuck : ActivityGCBase
    {
        public int playerId;
        public int redPacketSignLuckCount;
        public int redPacketAppointmentLuckCount;
        public long gold;
        public int rewardAmount;
        public string rewardType;
    }

    /// <summary>
    /// 新红包活动初始化
    /// </summary>
    public class GCRedPacketRecord : ActivityGCBase
    {
        public int playerId;
        /// <summary>
        /// 记录，可以查看现有额度和总记录，再结合本地数据
        /// 这里排除复活续期的记录
        /// </summary>
        public List<RedPacketRecordVO> records;
    }
}
