/*
 * Runs the settlement screen's buttons. Home, Restart, GoOn and the unlock icon are each mapped to
 * an action in ViewEventTriggerActions. Most actions play the close animation and close the screen
 * 0.5 seconds later. The view's two BeginnerGuids objects form a two-step guide that blocks some
 * buttons while a step is visible. GoOn advances and saves the level, may show an interstitial if
 * the level and elapsed-time checks pass, and always ends in showAdEnd. Restart, GoOn and the
 * unlock icon also clear isShowNative and reload the native ad. Every subscription made in
 * OnRegister is undone in OnRemove.
 */
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;
using com.bribevex.SDK;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;

using System;
using com.bribevex.nativecode;
using Object = System.Object;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK.RedPacket;
using static com.bribevex.SDK.UI.EventTriggerListener;

namespace com.bribevex.Context.Game.MainLogic
{
    public class SettlementUIMediator : MainLogicBaseUIMediator
    {
        [Inject]
        public SettlementUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            SignalManager.ViewSignalManager.SettlementRefreshSignal.AddListener(View.Refresh);

            // The map is filled before base.OnRegister is called at the end of this method, so it
            // is already complete when the base registration runs. Its keys are the view's
            // EventTriggerListener buttons.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {
                    View.Home,
                    () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        View.Animation.Play("SettlementCloseAnimation");
                        // This screen closes 0.5 seconds later so the close animation can play
                        // first. The Main UI close below is dispatched at once, so Main closes
                        // before this screen does.
                        ManagerMediator.TaskQueueManager.DelayAction(
                            () =>
                            {
                                UISignalManager.CloseUISignal.Dispatch(View.UIName);
                            }, 0.5f);
                        UISignalManager.CloseUISignal.Dispatch(UIDefine.Name.Main);
                    }
                },
                {
                    View.Restart,
                    () =>
                    {
                       
	                    // Restart is ignored while either guide step is visible.
	                    if (View.BeginnerGuids[0].activeSelf
	                        || View.BeginnerGuids[1].activeSelf)
	                    {
		                    return;
	                    }
                        // The native ad reset runs 0.2 seconds later. Setting isShowNative to
                        // false also stops the view's native ad loop from showing the ad again,
                        // because that loop returns while the flag is false.
                        ManagerMediator.TaskQueueManager.DelayAction(()=> {
                            IdiomSDKManager.isShowNative = false;
                            IdiomSDKManager.cleanNative();
                            IdiomSDKManager.loadNative();
                        },0.2f);
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        View.Animation.Play("SettlementCloseAnimation");
                        // This is the same close sequence that showAdEnd performs for GoOn, with
                        // true sent to MainInitSignal after the screen closes.
                        ManagerMediator.TaskQueueManager.DelayAction(
                            () =>
                            {
                                UISignalManager.CloseUISignal.Dispatch(View.UIName);
                                SignalManager.ViewSignalManager.MainInitSignal.Dispatch(true);
                            }, 0.5f);
                    }
                },
                {
                    View.GoOn,
                    () =>
                    {
	                    // Only the first guide step blocks GoOn. The second step lets the click
	                    // through and is dismissed below.
	                    if (View.BeginnerGuids[0].activeSelf)
	                    {
		                    return;
	                    }
                        ManagerMediator.TaskQueueManager.DelayAction(()=> {
                            IdiomSDKManager.isShowNative = false;
                            IdiomSDKManager.cleanNative();
                            IdiomSDKManager.loadNative();
                        },0.2f);
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
	                    // The level is advanced and saved before any ad logic runs. The branches
	                    // below only decide whether an interstitial is shown before the screen
	                    // closes.
	                    Model.NextLevel();
                        Model.SaveData();
	                    if (View.BeginnerGuids[1].activeSelf)
	                    {
		                    GameObjectHelper.SetActiveSilent(View.BeginnerGuids[1], false);
		                    // Stamping the last interstitial time with the current server time
		                    // restarts the interval. The elapsed-time check below then sees about
		                    // zero seconds on this same click, so no interstitial follows the
		                    // guide.
		                    Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
	                    }
	                    // An interstitial is tried only when Role.Level is above 1 and more than
	                    // ChaPingIntervalTime seconds have passed since the last one. For example,
	                    // with an interval of 60, an elapsed 75 seconds tries an ad and an elapsed
	                    // 40 does not. Every branch ends in showAdEnd, so the screen closes either
	                    // way.
	                    if (Singleton<MainLogicModel>.Instance.Role.Level > 1 &&
	                        SystemTimeManager.GetTimeDistanceAfterTimestampBySeconds(Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime) > Singleton<MainLogicModel>.Instance.ChaPingIntervalTime)
	                    {
		                    if (IdiomSDKManager.readyInterstitialAd())
		                    {
			                    IdiomSDKManager.showInterstitalAdNow();
			                    showAdEnd();
			                    // The timestamp is refreshed only when an ad was actually shown.
			                    // If no ad was ready, the next GoOn can try again at once.
			                    Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
			                    AllSDKManager.FullScreenReport("FullScreenReport","NextLevel");
		                    }
		                    else
		                    {
			                    showAdEnd();
		                    }
	                    }
	                    else
	                    {
		                    showAdEnd();
	                    }

                    }
                },
                {
                    View.UnlockThemeOrSkinClick,
                    () =>
                    {
	                    // The icon is ignored while the second guide step is showing; the first
	                    // step is handled below.
	                    if (View.BeginnerGuids[1].activeSelf)
	                    {
		                    return;
	                    }
                        
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // The Theme UI receives the unlock type and whether the first guide step
                        // was visible. That visibility is read here, before the step is hidden
                        // below.
                        UISignalManager.OpenUISignal.Dispatch(new CommandParam{UIName =  UIDefine.Name.Theme,ShowParams = new object[]{View.UnlockType,View.BeginnerGuids[0].activeSelf}});
	                    if (View.BeginnerGuids[0].activeSelf)
	                    {
		                    GameObjectHelper.SetActiveSilent(View.BeginnerGuids[0], false);
		                    Model.Role.BeginnerGuidFirstGetSkinDone = true;
		                    Model.SaveData();
		                    // The second guide step is shown one second later. From then on GoOn
		                    // dismisses it and this icon ignores clicks until it is gone.
		                    ManagerMediator.TaskQueueManager.DelayAction(() =>
		                    {
			                    GameObjectHelper.SetActiveSilent(View.BeginnerGuids[1], true);
		                    }, 1);
	                    }
	                    IdiomSDKManager.isShowNative = false;
	                    IdiomSDKManager.cleanNative();
	                    IdiomSDKManager.loadNative();
                    }
                },
            };
            base.OnRegister();
        }

        /// <summary>
        /// This is the shared close path for GoOn. It plays the close animation, then after 0.5
        /// seconds closes this screen and sends MainInitSignal with true.
        /// </summary>
        private void showAdEnd()
        {
	        View.Animation.Play("SettlementCloseAnimation");
	        ManagerMediator.TaskQueueManager.DelayAction(
		        () =>
		        {
			        UISignalManager.CloseUISignal.Dispatch(View.UIName);
			        SignalManager.ViewSignalManager.MainInitSignal.Dispatch(true);
		        }, 0.5f);
        }

        /// <summary>
        /// Removes exactly the two listeners added in OnRegister and drops the action map.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.SettlementRefreshSignal.RemoveListener(View.Refresh);
            ViewEventTriggerActions = null;
        }
    }
}
