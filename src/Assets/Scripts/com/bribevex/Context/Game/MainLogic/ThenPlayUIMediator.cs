/*
 * Mediator for ThenPlayUIView that only registers the view's click listener and leaves its action
 * table empty, since the view sets its buttons' click delegates itself.
 */
using strange.extensions.mediation.impl;

namespace com.bribevex.Context.Game.MainLogic
{
    public class ThenPlayUIMediator : MainLogicBaseUIMediator
    {
        [Inject]
        public ThenPlayUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, System.Action>();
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
