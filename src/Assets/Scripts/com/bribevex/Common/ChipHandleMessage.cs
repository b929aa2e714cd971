/*
 * Pairs a send method with a reply handler for each step of the phone activity: initialisation,
 * daily sign-in and the draw. Each send method builds and posts the matching signed request. Each
 * HandleMessage overload takes one reply type, writes its values into the shared ActivityModel
 * singleton and then dispatches a signal, so views refresh from the updated model.
 */
using com.bribevex.Context.Game.Activity;
using com.bribevex.Context.Game.MainLogic;
using UnityEngine;
using com.bribevex.Context.UI;
using static com.bribevex.Context.Game.Activity.ActivityInfo;

namespace com.bribevex.Common
{
    /// <summary>
    /// 处理活动消息
    /// </summary>
    public class ChipHandleMessage
    {
        /// <summary>
        /// 请求初始化数据
        /// </summary>
        public static void SendPhoneInitMsg(int level)
        {
            new CGPhoneInit(level).SendMessage();
        }
        /// <summary>
        /// 执行初始化手机碎片的数据
        /// </summary>
        /// <param name="gcPhoneInit"></param>
        public static void HandleMessage(GCPhoneInit gcPhoneInit)
        {
            // The model and the server clock are updated first, so the red-dot refresh dispatched
            // after LoadData runs against the new values.
            Singleton<ActivityModel>.Instance.phoneSignMs = gcPhoneInit.signMs;
            Singleton<ActivityModel>.Instance.phoneDrawCount = gcPhoneInit.drawCount;
            Singleton<ActivityModel>.Instance.phoneSignDay = gcPhoneInit.signDay;
            Singleton<ActivityModel>.Instance.RedChip = gcPhoneInit.redPackChip;
            Singleton<ActivityModel>.Instance.PhoneChip = gcPhoneInit.phoneChip;
            // The init reply also overwrites the shared server clock with its serverTime.
            ManagerMediator.SystemTimeManager.ServerTime = gcPhoneInit.serverTime;
            Singleton<ActivityModel>.Instance.LoadData();
            Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainRefreshPhoneRedPointSignal.Dispatch();
        }
        /// <summary>
        /// 请求签到消息
        /// </summary>
        public static void SendPhoneSignMsg(int level)
        {
            new CGPhoneSign(level).SendMessage();
        }
        /// <summary>
        /// 执行  请求通用红包签到时器信息
        /// </summary>
        /// <param name="gcPhoneSign"></param>
        public static void HandleMessage(GCPhoneSign gcPhoneSign)
        {
            // The sign-in reward is added to the phone-chip count rather than replacing it, while
            // signMs and signDay are overwritten with the server's values.
            Singleton<ActivityModel>.Instance.AddItem(ItemType.PHONE_CHIP, gcPhoneSign.rewardNum);
            Singleton<ActivityModel>.Instance.phoneSignMs = gcPhoneSign.signMs;
            Singleton<ActivityModel>.Instance.phoneSignDay = gcPhoneSign.signDay;
            // Opens the reward popup, passing the item type and the reward amount cast to float.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new com.bribevex.Context.UI.OpenUICommand.CommandParam() { UIName = UIDefine.Name.GetSomethingSuccess, ShowParams = new object[] { ItemType.PHONE_CHIP, (float)gcPhoneSign.rewardNum } });
            // Passes signDay minus one, so a reply with signDay 1 refreshes position 0 and signDay
            // 7 refreshes position 6.
            Singleton<ActivitySignalManager>.Instance.ViewSignalManager.RefreshChipDailySignSignal.Dispatch(gcPhoneSign.signDay - 1);
        }
        /// <summary>
        /// 请求通用红包抽奖
        /// </summary>
        public static void SendPhoneDrawMsg(int level)
        {
            new CGPhoneDraw(level).SendMessage();
        }
        /// <summary>
        /// 执行通用红包抽奖
        /// </summary>
        /// <param name="gcPhoneDraw"></param>
        public static void HandleMessage(GCPhoneDraw gcPhoneDraw)
        {
            // The draw reply has no count field, so the draw count is advanced locally by one. The
            // derived draw numbers are then recomputed and saved before the spin signal receives
            // the whole reply with its pos, rewardType and rewardNum.
            Singleton<ActivityModel>.Instance.phoneDrawCount++;
            Singleton<ActivityModel>.Instance.SetChouJiangNums();
            Singleton<ActivityModel>.Instance.SaveData();
            Singleton<ActivitySignalManager>.Instance.ViewSignalManager.StartChipTurnSignal.Dispatch(gcPhoneDraw);
        }
    }
}
