/*
 * Mediator for the role detail popup. It hooks the view's click signal and maps the RoleCancel
 * button to playing the close sound and closing the UI. OnRemove calls the base cleanup first,
 * then removes the listener and clears the map.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.MainLogic
{
    public class RoleUIMediator : MainLogicBaseUIMediator
    {
        [Inject] 
        public RoleUIView View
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
                    View.RoleCancel, () =>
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
