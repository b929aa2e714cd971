/*
 * Connects the withdrawal view to sound, signals and the red-packet manager. OnRegister subscribes
 * OnClick and routes TiXianQianShuRefreshSignal into View.SetMoney. It then maps the close, record
 * and withdraw buttons to their actions and the amount buttons to View.SelectMoneyEvent, and calls
 * base. OnRemove calls base first, then removes the same listeners and drops both maps.
 */
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using System;
using System.Collections.Generic;
using RedPacket = com.bribevex.SDK.RedPacket;

namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// 红包提现UIMediator
    /// </summary>
    public class RedPacketTiXianUIMediator : MainLogicBaseUIMediator
    {

        /// <summary>
        /// 界面View组件
        /// </summary>
        [Inject]
        public RedPacketTiXianUIView View { get; set; }

        /// <summary>
        /// 监听对象注册时调用的方法
        /// </summary>
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            // The refresh signal's value goes straight into SetMoney, which rewrites the balance
            // label; OnRemove removes this listener, so a removed mediator's view is no longer
            // updated.
            SignalManager.ViewSignalManager.TiXianQianShuRefreshSignal.AddListener(View.SetMoney);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {//关闭
                    View.Quit, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                         UISignalManager.CloseUISignal.Dispatch(View.UIName);
                         SignalManager.ViewSignalManager.MainPauseSignal.Dispatch(false);
                    }
                },
                {//提现记录
                    View.TiXianJiLu, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                         RedPacket.RedPacketManager.Instance.RequestCashRecord(true);
                    }
                },
                {//现金红包
                    View.TiXianBtn, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // SelectMoneyNum holds the amount picked by the last SelectMoneyEvent,
                        // which is 100 right after the view is shown.
                        RedPacket.RedPacketManager.Instance.OpenCashTips(View.SelectMoneyNum);
                    }
                },
            };

            ArrayViewEventTriggerActions = new Dictionary<EventTriggerListener[], Action<int>>()
            {
                {
                    View.SelectMoney, index =>
                    {
                        // The index is used directly to read the view's four preset amounts, so
                        // only 0 to 3 are valid.
                        View.SelectMoneyEvent(index);
                    }
                },
            };
            base.OnRegister();

        }

        /// <summary>
        /// 监听对象被移除时调用的方法
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.TiXianQianShuRefreshSignal.RemoveListener(View.SetMoney);
            ViewEventTriggerActions = null;
            ArrayViewEventTriggerActions = null;
        }
    }
}
