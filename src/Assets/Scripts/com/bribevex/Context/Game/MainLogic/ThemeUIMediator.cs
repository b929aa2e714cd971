/*
 * Mediator for ThemeUIView that maps its Quit button to a close sequence. That sequence plays the
 * close sound and animation, then after half a second closes the UI and unpauses the main game.
 */
namespace com.bribevex.Context.Game.MainLogic
{
    using strange.extensions.mediation.impl;
    using com.bribevex.Common;
    using com.bribevex.Context.UI;
    using UnityEngine;

    public class ThemeUIMediator : MainLogicBaseUIMediator
    {
        [Inject]
        public ThemeUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, System.Action>();
            ViewEventTriggerActions.Add(View.Quit, () =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                View.Animation.Play("UIViewCloseAnimation");
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    SignalManager.ViewSignalManager.MainPauseSignal.Dispatch(false);

                    // If the settlement screen is still open and a native ad reports ready, that
                    // native ad is shown with the argument -490.
                    if (UIModel.IsUIActive(UIDefine.Name.Settlement) && ChannelSDK.IdiomSDKManager.readyNative())
                    {
                        ChannelSDK.IdiomSDKManager.isShowNative = true;
                        ChannelSDK.IdiomSDKManager.showNative(-490);
                    }

                }, 0.5f);
            });
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Removes the click listener added in OnRegister and drops the action table.
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
