/*
 * Mediator for the red-packet popup. It hooks the view's click signal and maps the view's two
 * buttons to actions: one closes the popup and lifts the main pause, and the other only shows a
 * prompt. OnRemove undoes the listener and drops the map.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class PassRedPacketUIMediator : MainLogicBaseUIMediator
    {
        [Inject] 
        public PassRedPacketUIView View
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
                    View.GoToAnswer, () =>
                    {
                         ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        // The close request goes out first; false is then sent on the main pause
                        // signal.
                        SignalManager.ViewSignalManager.MainPauseSignal.Dispatch(false);
                    }
                },
                {
                    View.GetRedPacket, () =>
                    {
                        // This button grants nothing here; it only shows the DontPassAllLevel text
                        // as a prompt.
                        UISignalManager.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType
                        .DontPassAllLevel));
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
