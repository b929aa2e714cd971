/*
 * Fills a two-button message box from positional show parameters once it is shown. The first two
 * parameters are click callbacks kept in public fields, the next three set the title, tip and
 * warning text, and the sixth, an optional table row, supplies the button labels. Without that
 * row, the labels keep whatever text they already had.
 */
using System;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    public class MessageBoxUIView : UIBaseUIView
    {
        [AutoUIInject("Panel/LeftButton")]
        public EventTriggerListener LeftButton;
        
        [AutoUIInject("Panel/RightButton")]
        public EventTriggerListener RightButton;
        
        [AutoUIInject("Panel/Title/Text")]
        public Text Title;
        
        [AutoUIInject("Panel/TipText")]
        public Text TipText;

        [AutoUIInject("Panel/WarningTipText")]
        public Text WarningTipText;
        
        [AutoUIInject("Panel/LeftButton/Text")]
        public Text LeftBtnName;
        
        [AutoUIInject("Panel/RightButton/Text")]
        public Text RightBtnName;
        
        public Action LeftButtonClickAction;
        public Action RightButtonClickAction;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Init();
        }

        void Init()
        {
            // Slots 0 and 1 are the left and right callbacks, with null as the fallback, so either
            // may be null.
            LeftButtonClickAction = ShowParams.GetParam<Action>(0, null);
            RightButtonClickAction = ShowParams.GetParam<Action>(1, null);
            
            Title.text = ShowParams.GetParam(2, string.Empty);
            TipText.text = ShowParams.GetParam(3, string.Empty);
            WarningTipText.text = ShowParams.GetParam(4, string.Empty);
            
            TableTemplateMessageBox msgBoxInfo = ShowParams.GetParam<TableTemplateMessageBox>(5, null);
            // Returning here skips only the label step; callbacks and texts are already set.
            if (msgBoxInfo == null)
            {
                return;
            }
            
            // The table's cancel text goes on the left button and its confirm text on the right.
            LeftBtnName.text = msgBoxInfo.CancelText;
            RightBtnName.text = msgBoxInfo.ConfirmText;
        }
    }
}
