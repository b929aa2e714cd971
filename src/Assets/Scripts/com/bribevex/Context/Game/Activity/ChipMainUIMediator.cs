/*
 * Mediator for the phone-chip screen that connects view elements to actions. OnRegister subscribes
 * view methods to activity signals and builds a map from each clickable element to its action;
 * most actions play a sound, then call a view method or show a localized prompt. OnRemove undoes
 * those subscriptions and drops the map.
 */
using System;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using com.bribevex.Common;
using DG.Tweening;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Activity
{
    public class ChipMainUIMediator : ActivityBaseUIMediator
    {
        [Inject]
        public ChipMainUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // The view's own methods are the handlers, so dispatching RefreshChipDailySignSignal
            // or StartChipTurnSignal reaches the view directly, not through this mediator.
            SignalManager.ViewSignalManager.RefreshChipDailySignSignal.AddListener(View.RefreshDaily);
            SignalManager.ViewSignalManager.StartChipTurnSignal.AddListener(View.StartLottery);
            // Each entry pairs one of the view's EventTriggerListener elements with its action,
            // and the map is assigned before base.OnRegister is called.
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<EventTriggerListener, Action>()
            {
                {View.Quit,()=>
                {
                    // Closing closes the turntable with TurntableEvent(false), then dispatches, in
                    // order: MainPauseSignal with false, the phone red-point refresh, and
                    // MainRefreshBannerAdSignal with true.
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                    View.TurntableEvent(false);
                    Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainPauseSignal.Dispatch(false);
                    Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainRefreshPhoneRedPointSignal.Dispatch();
                    Singleton<MainLogicSignalManager>.Instance.ViewSignalManager.MainRefreshBannerAdSignal.Dispatch(true);
                }},
                {View.DailySignQianDao,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.DailySignQianDaoEvent();
                }},
                {View.StartTurn,()=>
                {
                    // Unlike the other entries, this action plays no button sound itself.
                    View.StartTurntableEvent();
                }},
                {View.GuiZe,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    GameObjectHelper.SetActiveSilent(View.GongLue,true);
                }},
                {View.GongLueClose,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                    GameObjectHelper.SetActiveSilent(View.GongLue,false);
                }},
                {View.DuiHuan,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    // The three exchange and address buttons only show a localized prompt; no
                    // exchange happens in this mediator.
                    UISignalManager.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.PhoneExchangeTips));
                }},
                {View.Address,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    UISignalManager.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.PhoneFragmentNotEnoughDes));
                }},
                {View.RedDuiHuan,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    UISignalManager.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.PhoneRedPacketExchangeTips));
                }},
                {View.ShiPinVideo,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    View.MoreChouJiangVideoEvent();
                }},
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            // The base teardown runs first; then the same handlers added in OnRegister are removed
            // and the map is cleared, so these signals stop calling into the view.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.RefreshChipDailySignSignal.RemoveListener(View.RefreshDaily);
            SignalManager.ViewSignalManager.StartChipTurnSignal.RemoveListener(View.StartLottery);
            ViewEventTriggerActions = null;
        }
    }
}
