/*
 * Wires the hall screen's buttons to actions and keeps the view in step with two global refresh
 * signals. OnRegister subscribes the view's click signal and the hall and red-packet refresh
 * signals, builds a map from each clickable listener to the action it runs, and only then calls
 * the base registration, so the map is already filled when the base runs. Most actions play the
 * button sound, then either flip and persist an audio setting or dispatch a request to open
 * another screen. OnRemove undoes each subscription and drops the map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context;
using com.bribevex.Context.UI;
using com.bribevex.SDK.RedPacket;
using System;

namespace com.bribevex.Context.Game.MainLogic
{
    public class HallUIMediator : MainLogicBaseUIMediator
    {
        [Inject]
        public HallUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // The listener is the view's Refresh method group, and OnRemove removes that same
            // method group, so the two lines must stay paired if either target changes.
            SignalManager.ViewSignalManager.HallRefreshSignal.AddListener(View.Refresh);
            SignalManager.ViewSignalManager.HallUIRedPacketRefreshSignal.AddListener(View.RedPacketButtonView.Refresh);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
            {
                {View.GoToAnswer,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    // This button opens nothing; it hides its parent object, which the view's
                    // injection path places under StartPanel.
                    GameObjectHelper.SetActiveSilent(View.GoToAnswer.transform.parent.gameObject, false);
                } },

                {View.Music,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    // Flip the stored flag, save the system record, then read the flipped flag to
                    // set the overlay: turning music off makes IsMusicOn false and shows
                    // MusicClose.
                    ManagerMediator.GameRecord.System.IsMusicOn = !ManagerMediator.GameRecord.System.IsMusicOn;
                    ManagerMediator.GameRecord.SaveSystem();
                    GameObjectHelper.SetActiveSilent(View.MusicClose,!ManagerMediator.GameRecord.System.IsMusicOn);
                } },
                {View.SoundEffect,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    // Same toggle as music, applied to the sound-effect flag and its
                    // SoundEffectClose overlay.
                    ManagerMediator.GameRecord.System.IsSoundEffectOn = !ManagerMediator.GameRecord.System.IsSoundEffectOn;
                    ManagerMediator.GameRecord.SaveSystem();
                    GameObjectHelper.SetActiveSilent(View.SoundEffectClose,!ManagerMediator.GameRecord.System.IsSoundEffectOn);
                } },



                {View.Theme,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                    {
                        UIName = UIDefine.Name.Theme
                    });
                } },


                {View.Turntable,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                    {
                        UIName = UIDefine.Name.Turntable
                    });
                } },

                {View.PassRedPacket,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                    {
                        UIName = UIDefine.Name.PassRedPacket
                    });
                } },



                {View.Editor,()=>
                {
                    // Unlike the other entries, the editor entry plays no button sound before
                    // opening its panel.
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                    {
                        UIName = UIDefine.Name.EditorPanel
                    });
                } },


            };

            // Runs after the action map is assigned, so the base registration already sees every
            // entry.
            base.OnRegister();


        }

        public override void OnRemove()
        {
            // The base removal runs first, then the subscriptions made in OnRegister are removed
            // and the map is cleared.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.HallRefreshSignal.RemoveListener(View.Refresh);
            SignalManager.ViewSignalManager.HallUIRedPacketRefreshSignal.RemoveListener(View.RedPacketButtonView.Refresh);
            ViewEventTriggerActions = null;
        }

    }
}
