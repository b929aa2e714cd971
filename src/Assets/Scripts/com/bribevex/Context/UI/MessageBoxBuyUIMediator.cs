/*
 * Mediates the purchase confirmation box. Besides the inherited click handler, it maps the view's
 * Quit trigger to an action that dispatches CloseUISignal with the view's UIName.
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

    public class MessageBoxBuyUIMediator : UIBaseUIMediator
    {
        [Inject]
        public MessageBoxBuyUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // The map is built before base.OnRegister, so it already exists when base registration
            // runs. Quit is its only entry.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                { View.Quit, () => UISignalManager.CloseUISignal.Dispatch(View.UIName)},
                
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
