/*
 * Generic two-button message box mediator. Each button runs an optional action held on the view
 * and then requests that this view be closed.
 */
namespace com.bribevex.Context.UI
{
    using System;
    using UnityEngine;
    using Object = UnityEngine.Object;

    using com.bribevex.Common;
    using com.bribevex.SDK.UI;
    using com.bribevex.SDK;
    using System.Collections.Generic;

    public class MessageBoxUIMediator : UIBaseUIMediator
    {
        [Inject]
        public MessageBoxUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // The actions are read from the view at click time, so values assigned after
            // registration still apply. A null action is skipped, and the close signal is
            // dispatched either way.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                {View.LeftButton , () => {if (null != View.LeftButtonClickAction) View.LeftButtonClickAction(); UISignalManager.CloseUISignal.Dispatch(View.UIName); } },
                { View.RightButton, () => { if (null != View.RightButtonClickAction) View.RightButtonClickAction(); UISignalManager.CloseUISignal.Dispatch(View.UIName); } }
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
