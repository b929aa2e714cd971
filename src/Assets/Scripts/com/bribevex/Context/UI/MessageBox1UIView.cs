/*
 * Shows a one-button message box. After the view is shown, it reads the open-box parameters and
 * wires the Confirm button to the caller's confirm action.
 */
namespace com.bribevex.Context.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    using com.bribevex.Common;
    using com.bribevex.SDK.UI;
    using com.bribevex.SDK;

    public class MessageBox1UIView : UIBaseUIView
    {
        #region Hierarchy Data
        [AutoUIInject("Panel/Confirm")]
        public EventTriggerListener Confirm;
        #endregion

        #region Functions
        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            OpenMessageBoxCommand.CommandParam openParam = ShowParams.GetParam<OpenMessageBoxCommand.CommandParam>();
            // If no parameters were given, the Confirm button keeps whatever click delegate it
            // already had.
            if (null == openParam)
            {
                return;
            }

            // The lambda captures the parameter object of this showing, so each showing with
            // parameters installs its own ConfirmAction.
            Confirm.OnClickDelegate = (GameObject go, PointerEventData data) => { openParam.ConfirmAction(); };
        }
        #endregion
    }
}
