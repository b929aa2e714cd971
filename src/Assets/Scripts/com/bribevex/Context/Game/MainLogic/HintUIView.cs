/*
 * Shows a confirm dialog driven by the first parameter passed when it is opened. It shows either
 * the Skip or the LookVideo element depending on the player's gold, then binds Confirm to run the
 * caller's action and close the dialog. If no parameter is passed, it returns early and Confirm
 * stays unbound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class HintUIView : MainLogicBaseUIView
    {
        [AutoUIInject("Panel/Title/Text")]
        public Text Title;
        [AutoUIInject("Panel/Content")]
        public Text Content;

        [AutoUIInject("Panel/Confirm/Skip")]
        public GameObject Skip;
        [AutoUIInject("Panel/Confirm/LookVideo")]
        public GameObject LookVideo;

        [AutoUIInject("Panel/Confirm")]
        public EventTriggerListener Confirm;
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Cancel;

        OpenMessageBoxCommand.CommandParam openParam;
        protected override void InitAfterShow()
        {
            base.InitAfterShow();


            // The dialog reads only the first parameter slot; if it holds nothing, the method
            // returns before any element is shown or bound.
            openParam = ShowParams.GetParam <OpenMessageBoxCommand.CommandParam>(0);

            if (openParam == null )
            {
                return;
            }

            // Both lines test the same value, so exactly one element is visible: gold 2 shows
            // Skip, gold 1 shows LookVideo.
            GameObjectHelper.SetActiveSilent(Skip, Model.Role.Gold >= 2);
            GameObjectHelper.SetActiveSilent(LookVideo,Model.Role.Gold < 2);

            // Plain assignment replaces the delegate from any earlier show, so repeated openings
            // never stack handlers.
            Confirm.OnClickDelegate = (go, data) =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);

                // The caller's action runs before the close signal is dispatched.
                openParam.ConfirmAction.Invoke();
                UISignalManager.Instance.CloseUISignal.Dispatch(UIName);
            };
        }
    }
}
