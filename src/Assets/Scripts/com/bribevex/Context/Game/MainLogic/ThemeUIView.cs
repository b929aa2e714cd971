/*
 * Panel for choosing a background scene or a skin, built from two menu tabs that share one
 * ThemeScrollElementView. InitAfterShow reads the starting tab and a beginner-guide flag from
 * ShowParams. Each tab switch rebuilds the scroll list with that tab's type and title sprite. Red
 * dots on the tabs show whether the role still has new scene or skin indices, and once the scene
 * tab has been opened, hiding the panel clears every new-scene mark and saves.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class ThemeUIView : MainLogicBaseUIView
    {
        [AutoUIInject("Panel/Quit")]
        public SDK.UI.EventTriggerListener Quit;

        [AutoUIInject("Panel/Menu")]
        public SDK.UI.UIMenu UIMenu;

        [AutoUIInject("Panel/Menu/Panel/Panel1/Title")]
        public Image Title;

        [AutoUIInject("Panel/Menu/Panel/Panel1/StageScrollView")]
        public ThemeScrollElementView ThemeScrollView;

        [AutoUIInject(true)]
        public Animation Animation;

        [AutoUIInject("Panel/Menu/ToggleGroup/Toggle1/RedPoint")]
        public GameObject SceneRedPoint;

        [AutoUIInject("Panel/Menu/ToggleGroup/Toggle2/RedPoint")]
        public GameObject SkinRedPoint;

        [AutoUIInject("Panel/BeginnerGuid/?", 1, 2)]
        public GameObject[] BeginnerGuids;

        /// <summary>
        /// Set once tab 0 has been shown, and OnHide uses it to decide whether to clear the
        /// new-scene marks.
        /// </summary>
        private bool _isShowScene = false;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // Parameter 0 is the unlock type, cast to int below as the tab to open first, so its
            // value must match the tab order in which 0 is scenes.
            var unlockType = ShowParams.GetParam<MainLogicModel.UnlockType>(0);
            var isShowBeginGuid = ShowParams.GetParam<bool>(1);

            Animation.Play("UIViewOpenAnimation");

            // Two tabs: tab 0 fills the scroll list with scenes (isTheme true), and any other tab
            // fills it with skins.
            UIMenu.Init(2, (go, toggleIndex) =>
            {
                ThemeScrollView.Init(this, toggleIndex == 0);
                RSpriteLoader.SetSprite(Title, toggleIndex == 0 ? SpriteId.Image_HuanBeiJing_Title : SpriteId.Image_HuanZhuTi_Title);
                if (toggleIndex == 0)
                    _isShowScene = true;
            }, (int)unlockType);

            RefreshRedPoint();
                  
            // The first guide step shows only when the caller asks for it, and the second stays
            // hidden until a skin selection moves the guide on.
            BeginnerGuids[0].SetActiveSilent(isShowBeginGuid);
            BeginnerGuids[1].SetActiveSilent(false);
        }

        protected override void OnHide()
        {
            base.OnHide();
            if (_isShowScene)
            {
                Model.Role.SceneNewIndexs.Clear();
                Model.SaveData();
                SignalManager.ViewSignalManager.MainRefreshSignal.Dispatch();
            }   
        }

        /// <summary>
        /// ThemeScrollElementView also calls this after each successful selection, so the dots go
        /// away as new items are chosen.
        /// </summary>
        public void RefreshRedPoint()
        {
            SkinRedPoint.SetActiveSilent(Model.Role.SkinNewIndexs.Count > 0);
            SceneRedPoint.SetActiveSilent(Model.Role.SceneNewIndexs.Count > 0);
        }
    }
}
