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
    public class GetTiLiUIView : MainLogicBaseUIView
    {
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Quit;

        [AutoUIInject("Panel/GetTiLi")]
        public EventTriggerListener GetTiLi;
        [AutoUIInject("Panel/GetTiLi")]
        public RectTransform GetTiLiRectTransform;
        [AutoUIInject("Panel/GetTiLi")]
        public Image GetTiLiIcon;

        [AutoUIInject("Panel/Title/Value")]
        public Text Title;
        [AutoUIInject("Panel/GetTiLi/Value")]
        public Text GetCount;
        [AutoUIInject("Panel/Content")]
        public Text Content;
        [AutoUIInject("Panel/TiLiIcon/Value")]
        public Image TiLiCount;


        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Refresh();

        }

        public void Refresh() 
        {
            TiLiCount.fillAmount =  (float)Model.Role.TiLi / ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount;

            if (Model.Role.TiLi <= 0)
            {
                LanguageManager.SetText(Title, ManagerMediator.TextDict.GetString(TextDictType.TiLiUseUp));
                LanguageManager.SetText(Content, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLiHint));
                RectTransformHelper.MakeGrey(GetTiLiRectTransform, false);
                GetTiLiIcon.raycastTarget = true;
            }
            else if (Model.Role.TiLi >= ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount)
            {

                LanguageManager.SetText(Title, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLi));
                LanguageManager.SetText(Content, ManagerMediator.TextDict.GetString(TextDictType.TiLiFull));

                RectTransformHelper.MakeGrey(GetTiLiRectTransform, true);
                GetTiLiIcon.raycastTarget = false;
            }
            else
            {
                LanguageManager.SetText(Title, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLi));
                LanguageManager.SetText(Content, ManagerMediator.TextDict.GetString(TextDictType.LookVideoGetTiLiHint));

                RectTransformHelper.MakeGrey(GetTiLiRectTransform, false);
                GetTiLiIcon.raycastTarget = true;
            }


            if (IdiomSDKManager.isShowNative)
            {
                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
            }
        }


        public void GetTiLiEvent() 
        {

#if UNITY_EDITOR
            showVideoSuccess();
            return;
#endif

            if (IdiomSDKManager.isVideoReady())
            {
                IdiomSDKManager.showVideo(showVideoSuccess, showVideoFail);
                return;
            }
            else
            {
                IdiomSDKManager.loadVideo();
                showVideoSuccess();
            }
        }

        void showVideoSuccess()
        {
            Model.SetTiLi(1);
            UISignalManager.Instance.CloseUISignal.Dispatch(UIName);
        }
        void showVideoFail()
        {
        }


        protected override void OnHide()
        {
            base.OnHide();

            if (IdiomSDKManager.isShowNative && IdiomSDKManager.readyNative())
            {
                IdiomSDKManager.showNative();
            }
        }

    }
}
