/*
 * Drives the hall screen from injected references to its buttons, audio toggles, red-packet
 * button, title, stage list and beginner-guide objects. Each time it is shown, it resets the
 * model's level selection, shows the first guide only while the model's first-play flag is false,
 * and initializes and refreshes the red-packet button and title. It then syncs the audio overlays
 * from the saved settings, initializes the SDK layer and fills the stage list. RefreshScene
 * reshuffles the saved scene masks behind a cloud transition while blocking input for a short
 * delay. OnHide kills any running tween sequence.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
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
using com.bribevex.SDK.RedPacket;

namespace com.bribevex.Context.Game.MainLogic
{
    public class HallUIView : MainLogicBaseUIView
    {
        [AutoUIInject("Editor")]
        public EventTriggerListener Editor;

        [AutoUIInject("StartPanel/GoToAnswer")]
        public EventTriggerListener GoToAnswer;


        [AutoUIInject("Theme")]
        public EventTriggerListener Theme;

        [AutoUIInject("Turntable")]
        public EventTriggerListener Turntable;

        [AutoUIInject("PassRedpackage")]
        public EventTriggerListener PassRedPacket;

        [AutoUIInject("Music")]
        public EventTriggerListener Music;

        [AutoUIInject("Music/Close")]
        public GameObject MusicClose;

        [AutoUIInject("SoundEffect")]
        public EventTriggerListener SoundEffect;

        [AutoUIInject("SoundEffect/Close")]
        public GameObject SoundEffectClose;

        [AutoUIInject("RedPacketButtonElementView")]
        public RedPacketButtonElementView RedPacketButtonView;



        [AutoUIInject("UITitleElementView")]
        public UITitleElementView UITitleView;
        [AutoUIInject("StageScrollView")]
        public StageScrollElementView StageView;

        [AutoUIInject("Root")]
        public Transform Root;

        [AutoUIInject("BeginnerGuid/?", 0, 3)]
        public GameObject[] BeginnerGuids;

        private RInstancePrefabLoader _prefabLoader;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();


            ContextEntranceUtils.CanShellDestory = true;
            // Runs on every show, so returning to the hall clears the level chosen earlier;
            // LevelElementView sets SelectLevel again when a level is clicked.
            Model.SelectLevel = 0;
            Model.IsRandom = false;

            TouchBeginnerGuid();

            //红包
            RedPacketInit();

            //标题
            Refresh();

            //红包按钮
            RedPacketButtonView.Refresh(new RedPacketButtonParameter() { IsCanPlayRedPacketAnimation = false, IsRefreshButton = true });

            // 音效
            GameObjectHelper.SetActiveSilent(MusicClose, !ManagerMediator.GameRecord.System.IsMusicOn);
            GameObjectHelper.SetActiveSilent(SoundEffectClose, !ManagerMediator.GameRecord.System.IsSoundEffectOn);

            // With false, RefreshScene skips its only branch, so showing the hall never reshuffles
            // the scene masks.
            RefreshScene(false);

            AllSDKManager.InitSDK();
            StageView.Init();
        }

        DG.Tweening.Sequence _sequence;
        protected override void OnHide()
        {
            base.OnHide();

            // Killing the sequence and clearing the reference means a later hide finds null and
            // does not kill it a second time.
            if (_sequence != null)
            {
                _sequence.Kill();
                _sequence = null;
            }
        }
        public void Refresh()
        {
            UITitleView.Refresh(this.ToString());
        }

        public void RedPacketInit()
        {
            RedPacketButtonView.Init();
        }

        private void showAdEnd()
        {
            // Unity stops a coroutine when its object is disabled or destroyed, so the reward runs
            // only if the view stays active for the 0.5 s delay.
            StartCoroutine(DelayCall());
        }

        private IEnumerator DelayCall()
        {
            yield return new WaitForSeconds(0.5f);
            showAdSuccess();
        }

        private void showAdSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "zhuanpan");
            // Each rewarded ad uses one turntable play, and the change is saved at once.
            Model.Role.RemainTimesTurntable -= 1;
            Model.SaveData();
        }

        void showVideoFail()
        {
        }

        public void RefreshScene(bool isChangeScene ,bool isPlayBurst=false)
        {
            if (isChangeScene)
            {
                // Input stays blocked from here until the delayed action below clears the flag.
                UIModel.Instance.UIBlockRaycastShow = true;
                ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.YunMove)
                 .Play((GameObject viewGameObject) =>
                 {
                 });

                // The list is replaced by what MathUtils.Random returns when given the list and
                // its full count, and the result is saved right away.
                Model.Role.RandomSceneMaskIds = MathUtils.Random(Model.Role.RandomSceneMaskIds, Model.Role.RandomSceneMaskIds.Count);
                Model.SaveData();

                // Clears the raycast block set at the start of this branch once the delay of 1 has
                // passed.
                ManagerMediator.TaskQueueManager.DelayAction(() => { UIModel.Instance.UIBlockRaycastShow = false; }, 1);
            }
        }

        public void TouchBeginnerGuid()
        {
            for (var i = 0; i < BeginnerGuids.Length; i++)
            {
                GameObjectHelper.SetActiveSilent(BeginnerGuids[i], false);
            }
            // Index 0 is read without checking the length, so BeginnerGuids must hold at least one
            // element.
            GameObjectHelper.SetActiveSilent(BeginnerGuids[0], !Model.BeginnerGuidFirstPlayGame);
        }
    }
}
