/*
 * Mediator for the pause menu, binding buttons to resume, sound toggle, home, restart, jump to a
 * typed level, and clear data. Resume may first show an interstitial ad when the level and time
 * gates allow. Restart waits for a video to finish when one is ready. Most closing paths play the
 * close animation, turn off the native ad, and close the UI after 0.5 seconds. Restart and level
 * jump then send true on the main init signal.
 */
using System;
using System.Collections.Generic;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class PauseUIMediator : MainLogicBaseUIMediator
    {
        [Inject] 
        public PauseUIView View
        {
			get;
			set;
        }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {
                    View.Start, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        // Shared close sequence for every resume branch: the pause signal fires at
                        // once, while the UI close waits 0.5 seconds behind the close animation.
                        Action closeAction = () =>
                        {
                            View.Animation.Play("PauseUIViewCloseAnimation");
                            View.SetNative(false);
                            ManagerMediator.TaskQueueManager.DelayAction(() =>
                            {
                                UISignalManager.CloseUISignal.Dispatch(View.UIName);
                            },0.5f);
                            SignalManager.ViewSignalManager.MainPauseSignal.Dispatch(false);
                        };
                        
                        // Ad gate: only past level 1, and only when more seconds have passed since
                        // the last interstitial than the interval. For example, with an interval
                        // of 60, a last showing 90 seconds ago passes, while one 30 seconds ago
                        // falls through to a plain close.
                        if (Singleton<MainLogicModel>.Instance.Role.Level > 1 && SystemTimeManager
                           .GetTimeDistanceAfterTimestampBySeconds(Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime) > Singleton<MainLogicModel>.Instance.ChaPingIntervalTime)
                        {
                            // When no ad is ready, one is requested for a later resume, and the
                            // menu still closes without it.
                            if (IdiomSDKManager.readyInterstitialAd())
                            {
                                IdiomSDKManager.showInterstitalAdNow();
                                closeAction();
                                // The timestamp is recorded only when an ad was actually shown, so
                                // a failed load does not restart the interval.
                                Singleton<MainLogicModel>.Instance.LastShowInterstitalAdTime = ManagerMediator.SystemTimeManager.ServerTime;
                                AllSDKManager.FullScreenReport("FullScreenReport","Restart");
                            }
                            else
                            {
                                IdiomSDKManager.loadInterstitialAd();
                                closeAction();
                            }
                        }
                        else
                        {
                            closeAction();
                        }
                    }
                },
                {
                    View.Music, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // Sound effects and music share one toggle: the effect flag is flipped and
                        // copied into the music flag, so this button keeps them equal.
                        ManagerMediator.GameRecord.System.IsSoundEffectOn =
                            !ManagerMediator.GameRecord.System.IsSoundEffectOn;
                        ManagerMediator.GameRecord.System.IsMusicOn = ManagerMediator.GameRecord.System.IsSoundEffectOn;
                        View.MusicClose.SetActiveSilent(!ManagerMediator.GameRecord.System.IsSoundEffectOn);

                        if (ManagerMediator.GameRecord.System.IsMusicOn)
                        {
                            // Turning sound on restarts the background music from scene table row
                            // 1; turning it off stops only the music channel.
                            ManagerMediator.AudioManager.PlayAudio(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId);
                        }
                        else
                        {
                            ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Music);
                        }
                        // The toggled settings are saved at once.
                        ManagerMediator.GameRecord.SaveSystem();
                    }
                },
                {
                    View.Home, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        // Closes both the pause menu and the Main UI at once, with no animation
                        // delay.
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        UISignalManager.CloseUISignal.Dispatch(UIDefine.Name.Main);
                    }
                },
                {
                    View.Restart, () =>
                    {
                        //直接关闭Native
                        View.SetNative(false);
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                        // With a video ready, the close and re-init run only inside the callback
                        // given to showVideo; otherwise they run immediately.
                        if (IdiomSDKManager.isVideoReady())
                        {
                            IdiomSDKManager.showVideo(() =>
                            {
                                View.Animation.Play("PauseUIViewCloseAnimation");
                                View.SetNative(false);
                                ManagerMediator.TaskQueueManager.DelayAction(() =>
                                {
                                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                                    // Re-initialization is signalled only after the 0.5 second
                                    // delay, once the menu is closed.
                                    SignalManager.ViewSignalManager.MainInitSignal.Dispatch(true);
                                }, 0.5f);
                            });
                        }
                        else
                        {
                            View.Animation.Play("PauseUIViewCloseAnimation");
                            View.SetNative(false);
                            ManagerMediator.TaskQueueManager.DelayAction(() =>
                            {
                                UISignalManager.CloseUISignal.Dispatch(View.UIName);
                                SignalManager.ViewSignalManager.MainInitSignal.Dispatch(true);
                            }, 0.5f);
                        }
                    }
                },
                {
                    View.GoToLevel, () =>
                    {
                        //直接关闭Native
                        View.SetNative(false);
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // Native is already off here, so it stays off even when the input is
                        // rejected below. Empty text or a value under 1 shows a prompt and keeps
                        // the menu open.
                        if (String.IsNullOrEmpty(View.LevelInputField.text) || View.LevelInputField.text.ToInt() < 1)
                        {
                            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入关卡！");
                            return;
                        }

                        int level = View.LevelInputField.text.ToInt();
                        // Upper bound check. For example, with LevelCount 200, an input of 250
                        // shows the maximum in a prompt and returns.
                        if (level > MainLogicModel.LevelCount)
                        {
                            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("最大关卡是：" + MainLogicModel.LevelCount);
                            return;
                        }

                        // Selection and random mode are reset and the new level saved before the
                        // menu closes, so the saved model already holds the level when the init
                        // signal goes out.
                        Model.SelectLevel = 0;
                        Model.IsRandom = false;

                        Model.Role.Level = level;
                        Model.SaveData();
                        View.Animation.Play("PauseUIViewCloseAnimation");
                        ManagerMediator.TaskQueueManager.DelayAction(() =>
                        {
                            UISignalManager.CloseUISignal.Dispatch(View.UIName);
                            SignalManager.ViewSignalManager.MainInitSignal.Dispatch(true);
                        }, 0.5f);
                    }
                },
                {
                    View.ClearData, () =>
                    {
                        // Clears the model's data only; the menu stays open and no sound plays.
                        Model.ClearData();
                    }
                },
            };
            
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
