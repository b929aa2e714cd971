/*
 * Confirm/cancel box whose buttons also play click sounds, and whose Cancel button also closes
 * this view by its own UIName. The title, body and confirm label come from the open-box
 * parameters. The view has no cancel-label field, so that label is not set.
 */
namespace com.bribevex.Context.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    using com.bribevex.Common;
    using com.bribevex.SDK.UI;
    using com.bribevex.SDK;

    public class MessageBox3UIView : UIBaseUIView
    {
        #region Hierarchy Data
        [AutoUIInject("Panel/Title/Text")]
        public Text Title;
        [AutoUIInject("Panel/Content")]
        public Text Content;
        [AutoUIInject("Panel/Confirm/Text")]
        public Text ConfirmText;
        [AutoUIInject("Panel/Confirm")]
        public EventTriggerListener Confirm;
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Cancel;
        #endregion

        #region Functions
        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            OpenMessageBoxCommand.CommandParam openParam = ShowParams.GetParam<OpenMessageBoxCommand.CommandParam>();
            // Without parameters, both buttons keep their previous delegates.
            if (null == openParam)
            {
                return;
            }

            Title.text = openParam.TitleString;
            Content.text = openParam.ContentString1;
            ConfirmText.text = openParam.ConfirmString;
            // Confirm plays the Button sound and then runs ConfirmAction, without dispatching a
            // close.
            Confirm.OnClickDelegate = (GameObject go, PointerEventData data) => { ManagerMediator.AudioManager.PlayAudio(AudioId.Button); openParam.ConfirmAction(); };
            Cancel.OnClickDelegate = (GameObject go, PointerEventData data) => {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                openParam.CancelAction();
                // The close signal is dispatched only after the Close sound and CancelAction, so
                // the cancel callback runs before the close request is sent.
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            };
        }
        #endregion
    }
}
