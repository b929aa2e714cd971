/*
 * Connects the hint dialog's Cancel button to an action that plays the close sound and closes the
 * dialog by its own UIName. The click signal is subscribed before the base registration and
 * removed after the base removal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class HintUIMediator : MainLogicBaseUIMediator
    {
        [Inject]
        public HintUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // Confirm has no entry here; HintUIView binds it directly to the caller's action each
            // time the dialog is shown.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                {View.Cancel,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                } }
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
