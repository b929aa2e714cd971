/*
 * Plain data holders for red-packet server replies and for withdrawal records shown to the player.
 * Each reply type derives from GCBase and adds only public fields, with no logic of its own.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game.Activity;

using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using com.bribevex.SDK.Http;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace com.bribevex.SDK.RedPacket
{
    public class GCBase
    {
        Message message;
        public void SetMessage(byte[] bytes)
        {
        }
    }

    public class GCRedPackInfo : GCBase
    {
        public bool redPackExist;
        public int redPackTotal;
        public string id;
        public int redPackMoney;
    }
    /// <summary>
    /// This reply carries the same existence, money and total fields as the info reply, but no id.
    /// </summary>
    public class GCRedPackRand : GCBase
    {
        public bool redPackExist;
        public int redPackMoney;
        public int redPackTotal;

    }



    public class GCRedPackGain : GCBase
    {
        // 是否存在红包信息
        public bool redPackExist = false;
        // 是否获取金额(是否看视频)
        public bool success = false;
        // 金额
        public int amount;
        // 红包总额
        public int redPackTotal;
    }
    public class GCRedPackDraw : GCBase
    {
        // 是否领取成功
        public bool success = false;
        // 领取金额
        public int amount;
        // 订单号
        public string orderId;
        // 红包总额
        public int redPackTotal;
    }
    public class GCRedPackDrawRecord : GCBase
    {
        // 是否存在提现记录, 记录不存在的情况是还没有进行过提现操作
        public bool recordExist;
        // 是否提现完成（true：成功，false：审核中）
        public bool completed = false;
        // 提现金额
        public int amount;
        // 订单号
        public string orderId;
        // 提现时间
        public long createTime;

    }
    /// <summary>
    /// One withdrawal entry with its id and date as strings, an integer amount, and isShenHe as a
    /// boolean status flag.
    /// </summary>
    public class CashRecord
    {
        public string cashID;
        public string cashDate;
        public int cashNum;
        public bool isShenHe;

    }
}
