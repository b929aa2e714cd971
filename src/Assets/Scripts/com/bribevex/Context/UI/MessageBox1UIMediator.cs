/*
 * Connects the injected MessageBox1UIView to the shared mediator base. The inherited OnClick
 * handler listens to the view's click signal for as long as the mediator is registered.
 */
namespace com.bribevex.Context.UI
{
    using System;
    using UnityEngine;
    using Object = UnityEngine.Object;

    using com.bribevex.Common;
    using com.bribevex.SDK.UI;
    using com.bribevex.SDK;

    public class MessageBox1UIMediator : UIBaseUIMediator
    {
        [Inject]
        public MessageBox1UIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);

            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // The listener is removed after base.OnRemove, the reverse of OnRegister, where it is
            // added before base registration.
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
