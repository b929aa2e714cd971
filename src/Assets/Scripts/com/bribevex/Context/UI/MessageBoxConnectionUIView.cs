/*
 * Connection notice with a single Confirm button. It blurs the screen behind it, sets the confirm
 * label and action from the open-box parameters, and switches between two content objects
 * depending on which of the Login and CreateHuman views are active.
 */
namespace com.bribevex.Context.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    using com.bribevex.Common;
    using com.bribevex.SDK.UI;
    using com.bribevex.SDK;

    public class MessageBoxConnectionUIView : UIBaseUIView
    {
        #region Hierarchy Data
        [AutoUIInject()]
        public Image Quit;
        [AutoUIInject("Panel/Confirm")]
        public EventTriggerListener Confirm;
        [AutoUIInject("Panel/Confirm/Text")]
        public Text ConfirmContent;

        [AutoUIInject("Panel/Content")]
        public GameObject Content;
        [AutoUIInject("Panel/Content1")]
        public GameObject Content1;
        #endregion

        #region Functions
        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            // The blur is applied before the parameter check, so the backdrop is blurred even when
            // the box is shown without parameters.
            ImageHelper.SetBlurScreenShot(Quit, RectTransform);

            OpenMessageBoxCommand.CommandParam openParam = ShowParams.GetParam<OpenMessageBoxCommand.CommandParam>();
            if (null == openParam)
            {
                return;
            }

            ConfirmContent.text = openParam.ConfirmString;
            Confirm.OnClickDelegate = (GameObject go, PointerEventData data) => { openParam.ConfirmAction(); };

            // 刷新图元 因游戏登陆流程，该界面需适配不同环节 故加此逻辑
            bool isLoginMessage = Singleton<UIModel>.Instance.IsUIActive(UIDefine.Name.Login) && !Singleton<UIModel>.Instance.IsUIActive(UIDefine.Name.CreateHuman);           
            // Exactly one of the two objects ends up active: Content1 when Login is active without
            // CreateHuman, otherwise Content. For example, with both Login and CreateHuman active,
            // Content is shown.
            GameObjectHelper.SetActiveSilent(Content, !isLoginMessage);
            GameObjectHelper.SetActiveSilent(Content1, isLoginMessage);

        }
        #endregion
    }
}
