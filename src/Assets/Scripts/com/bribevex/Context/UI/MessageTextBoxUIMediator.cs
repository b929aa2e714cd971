/*
 * Connects the scrollable message view to the UI system, mapping its Quit trigger to a close
 * signal while registered.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.UI
{
    public class MessageTextBoxUIMediator : UIBaseUIMediator
    {
        [Inject]
        public MessageTextBoxUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            
            // The mapping is filled before base.OnRegister runs, and OnRemove clears it after
            // base.OnRemove.
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, System.Action>
            {
                {View.Quit, () => { UISignalManager.CloseUISignal.Dispatch(View.UIName); }},
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Removes the listener added in OnRegister so a removed mediator no longer handles
            // clicks.
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
