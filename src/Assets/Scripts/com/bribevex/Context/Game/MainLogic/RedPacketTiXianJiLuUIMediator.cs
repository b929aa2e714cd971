/*
 * Mediator for the withdrawal-record view. OnRegister subscribes OnClick to the view's click
 * signal and maps the Quit listener to closing the view by its UIName; OnRemove undoes both.
 */
using com.bribevex.SDK.UI;
using System.Collections.Generic;
using System;

namespace com.bribevex.Context.Game.MainLogic
{
    public class RedPacketTiXianJiLuUIMediator : MainLogicBaseUIMediator
    {
        /// <summary>
        /// 界面View组件
        /// </summary>
        [Inject]
        public RedPacketTiXianJiLuUIView View { get; set; }

        /// <summary>
        /// 监听对象注册时调用的方法
        /// </summary>
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {//关闭
                    View.Quit, () =>
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
            };
            // Called after the action map is assigned, so the map is already set when base
            // registration runs; OnRemove calls base first and only then clears it.
            base.OnRegister();
        }

        /// <summary>
        /// 监听对象被移除时调用的方法
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
