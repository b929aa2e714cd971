/*
 * Purchase confirmation box. Once shown, it reads the open-box parameters, binds the right button
 * to confirm and the left button to cancel, fills the title and the first cost line, and puts a
 * blurred screenshot on the Quit object. Quit is also the trigger its mediator uses to close the
 * box.
 */
namespace com.bribevex.Context.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    using com.bribevex.Common;
    using com.bribevex.SDK.UI;
    using com.bribevex.SDK;

    public class MessageBoxBuyUIView : UIBaseUIView
    {
        #region Hierarchy Data

        [AutoUIInject("Quit")]
        public EventTriggerListener Quit;

        [AutoUIInject("Panel/LeftButton")]
        public EventTriggerListener LeftButton;

        [AutoUIInject("Panel/RightButton")]
        public EventTriggerListener RightButton;

        
        [AutoUIInject("Panel/Title/Text")]
        public LinkImageText Title;

        [AutoUIInject("Panel/CostValue/CurrencyIcon/SureCost1")]
        public LinkImageText SureCost1;

        [AutoUIInject("Panel/CostValue/CurrencyIcon")]
        public Image CurrencyIcon;

        [AutoUIInject("Panel/CostValue")]
        public LinkImageText CostValue;

        [AutoUIInject("Panel/CostValue/SureCost2")]
        public LinkImageText SureCost2;

        [AutoUIInject("Panel/WarningTipText")]
        public LinkImageText WarningTipText;
        #endregion

        #region Functions
        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            OpenMessageBoxCommand.CommandParam openParam = ShowParams.GetParam<OpenMessageBoxCommand.CommandParam>();
            if (null == openParam)
            {
                // Returning here also skips the blur, so a showing without parameters gets no
                // blurred backdrop.
                return;
            }

            // Right is confirm and Left is cancel. Both delegates capture the parameter object of
            // this showing.
            RightButton.OnClickDelegate = (GameObject go, PointerEventData data) => { openParam.ConfirmAction(); };
            LeftButton.OnClickDelegate = (GameObject go, PointerEventData data) => { openParam.CancelAction(); };

            Title.text = openParam.TitleString;
            SureCost1.text = openParam.ContentString1;
            // The blur goes onto the Image of the Quit object and is given the canvas
            // RectTransform, whereas MessageBoxConnectionUIView passes its own RectTransform.
            ImageHelper.SetBlurScreenShot(Quit.GetComponent<Image>(), Canvas.GetComponent<RectTransform>());
        }
        #endregion
    }
}
