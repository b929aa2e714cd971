/*
 * Pause menu view. On show it syncs the sound icon, plays the open animation, and schedules a
 * native ad to appear after 0.5 seconds and be re-shown periodically while its flag stays set. The
 * ad toggle and level-jump controls are visible only when IsDebug is true. Delayed and looping
 * tasks share the "PauseUIView" group, so OnHide can cancel them before hiding the native ad.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.ChannelSDK.Data;
using com.bribevex.Common;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class PauseUIView : MainLogicBaseUIView
    {
        [AutoUIInject("Panel/Restart")]
        public EventTriggerListener Restart;

        [AutoUIInject("Panel/Start")]
        public EventTriggerListener Start;
        
        [AutoUIInject("Panel/Home")]
        public EventTriggerListener Home;
        
        [AutoUIInject("Panel/Music")]
        public EventTriggerListener Music;
        
        [AutoUIInject("Panel/Music/Close")]
        public GameObject MusicClose;
        
        [AutoUIInject(true)]
        public Animation Animation;

        [AutoUIInject("Panel/LevelInputField")] 
        public InputField LevelInputField;
        
        [AutoUIInject("Panel/GoToLevel")]
        public EventTriggerListener GoToLevel;
        
        [AutoUIInject("Panel/ClearData")]
        public EventTriggerListener ClearData;

        [AutoUIInject("Panel/ADToggle")] 
        public Toggle ADToggle;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            
            MusicClose.SetActiveSilent(!ManagerMediator.GameRecord.System.IsSoundEffectOn);
            Animation.Play("PauseUIViewOpenAnimation");
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {               
              SetNative(true);
            }, 0.5f, "PauseUIView");

            // Repeats with interval argument 60 and re-shows the native ad only while the SDK flag
            // is still set, so a SetNative(false) call stops it.
            ManagerMediator.TaskQueueManager.LoopAction(() =>
            {
                if (IdiomSDKManager.isShowNative)
                {
                    SetNative(true);
                }
            }, 60, false, "PauseUIView");

            ADToggle.gameObject.SetActiveSilent(NativeCodeGlobalInterface.IsDebug());
            LevelInputField.gameObject.SetActiveSilent(NativeCodeGlobalInterface.IsDebug());
            GoToLevel.gameObject.SetActiveSilent(NativeCodeGlobalInterface.IsDebug());
            ClearData.gameObject.SetActiveSilent(NativeCodeGlobalInterface.IsDebug());
            // Old listeners are removed before adding, so showing the view again does not stack
            // handlers; switching the toggle off also calls CloseAllAD.
            ADToggle.isOn = IdiomSDKManager.IsShowAD;
            ADToggle.onValueChanged.RemoveAllListeners();
            ADToggle.onValueChanged.AddListener(isOn =>
            {
                IdiomSDKManager.IsShowAD = isOn;
                if (!isOn)
                {
                    IdiomSDKManager.CloseAllAD();
                }
            });
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Stopping the group first keeps a pending delayed show from bringing the native ad
            // back after it is hidden.
            ManagerMediator.TaskQueueManager.StopGroup("PauseUIView");
            SetNative(false);
        }

        public void SetNative(bool isShow)
        {
            if (isShow)
            {
                // When no native ad is ready, the slot is cleared and a load starts. The show is
                // attempted after 0.5 seconds without checking readiness again.
                if (IdiomSDKManager.readyNative())
                {
                    IdiomSDKManager.isShowNative = true;
                    IdiomSDKManager.showNative((int)BannerLocation.Center);
                }
                else
                {
                    IdiomSDKManager.cleanNative();
                    IdiomSDKManager.loadNative();
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        IdiomSDKManager.isShowNative = true;
                        IdiomSDKManager.showNative((int)BannerLocation.Center);
                    },0.5f, "PauseUIView");
                    
                }
            }
            else
            {
                // Hiding also clears and reloads the native ad, so a fresh load is underway for
                // the next show.
                IdiomSDKManager.isShowNative = false;
                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
            }
        }
    }
}
