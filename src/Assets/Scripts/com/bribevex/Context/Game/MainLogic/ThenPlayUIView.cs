/*
 * Offer panel that runs a confirm action after a rewarded video, or a skip action if the player
 * declines or waits. Parameter 0 of ShowParams is the confirm action and parameter 1 the skip
 * action. A 5-second delayed task, tagged with a group name, closes the panel and runs skip unless
 * the panel has already closed. Tapping ThenPlay stops that task first.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace com.bribevex.Context.Game.MainLogic
{
    public class ThenPlayUIView : MainLogicBaseUIView
    {
        [AutoUIInject("ThenPlay")]
        public SDK.UI.EventTriggerListener ThenPlay;

        [AutoUIInject("Skip")]
        public SDK.UI.EventTriggerListener Skip;

        private System.Action confirm;

        private string _groupName;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            confirm = ShowParams.GetParam<System.Action>(0);
            var skip = ShowParams.GetParam<System.Action>(1);

            ThenPlay.OnClickDelegate = (go, data) =>
            {
                // _groupName is read at tap time, and by then InitAfterShow has set it below, so
                // the pending auto-skip is cancelled before any video starts.
                ManagerMediator.TaskQueueManager.StopGroup(_groupName);
                if (ChannelSDK.IdiomSDKManager.isVideoReady())
                    ChannelSDK.IdiomSDKManager.showVideo(() =>
                    {
                        showVideoSuccess();
                    }, () =>
                    {
                        showVideoFail();
                    });
                else
                {
                        // With no video ready, confirm runs at once and a video load is requested.
                        showVideoSuccess();
                        ChannelSDK.IdiomSDKManager.loadVideo();
                }
            };

            Skip.OnClickDelegate = (go, data) =>
            {
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
                skip?.Invoke();
            };

            // The view's own string form names the task group, so StopGroup can cancel just this
            // panel's timer.
            _groupName = ToString();

            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                // Skip or confirm may already have closed the panel, and in that case nothing
                // runs.
                if (!Singleton<UIModel>.Instance.IsUIActive(UIName))
                {
                    return;
                }

                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
                skip?.Invoke();

            }, 5f, _groupName);
        }

        /// <summary>
        /// Closes the panel, runs confirm, reports a rewardSuccess event for thenPlay and stores
        /// the server time in LastShowInterstitalAdTime.
        /// </summary>
        private void showVideoSuccess()
        {
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            confirm?.Invoke();
            ChannelSDK.AllSDKManager.RewardReport("rewardSuccess", "thenPlay");
            Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
        }

        private void showVideoFail()
        {
            showVideoSuccess();
        }

    }
}
