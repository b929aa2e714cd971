/*
 * Mediator for the role collection screen. It hooks the view's click signal and maps the single
 * Quit button to playing the close sound and closing the UI. OnRemove runs the base cleanup, then
 * removes the listener and clears the map.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class RoleTuJianUIMediator : MainLogicBaseUIMediator
    {
        [Inject] 
        public RoleTuJianUIView View
        {
			get;
			set;
        }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {
                    View.Quit, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                },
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
