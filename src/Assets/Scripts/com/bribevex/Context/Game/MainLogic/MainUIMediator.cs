/*
 * Connects the main game screen's view to app-wide view signals and to its own tap targets.
 * OnRegister subscribes view methods to signals from SignalManager.ViewSignalManager, sends the
 * view's OnClickSignal to OnClick, and fills ViewEventTriggerActions with one closure per trigger.
 * The closures play the button sound and either call a view method, open another panel through
 * OpenUISignal, or hand off to RedPacketManager. OnRemove removes the same twelve listeners and
 * drops the table, so each subscription added on register has a matching removal.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.SDK;
using com.bribevex.SDK.RedPacket;
using com.bribevex.SDK.UI;
using UnityEngine;
using Name = com.bribevex.Context.UI.UIDefine.Name;

namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// Most popup-opening buttons set View.IsPause before dispatching, which leaves the view paused
    /// while the other panel is up.
    /// </summary>
    public class MainUIMediator : MainLogicBaseUIMediator
    {
        /// <summary>
        /// Injected before OnRegister runs, and every step of registration and removal dereferences
        /// it.
        /// </summary>
        [Inject]
        public MainUIView View { get; set; }

        /// <summary>
        /// Subscriptions and the trigger table are set up before base.OnRegister is called at the
        /// end.
        /// </summary>
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // View methods are passed directly as handlers, so OnRemove must pass the same method
            // groups for RemoveListener to match them.
            SignalManager.ViewSignalManager.MainInitSignal.AddListener(View.Init);
            SignalManager.ViewSignalManager.MainRefreshSignal.AddListener(View.Refresh);
            SignalManager.ViewSignalManager.MainSkinRefreshSignal.AddListener(View.RefreshSkin);
            SignalManager.ViewSignalManager.MainPauseSignal.AddListener(View.Pause);
            SignalManager.ViewSignalManager.MainSetMoveRedPacketSignal.AddListener(View.SetMoveRedPacket);
            SignalManager.ViewSignalManager.MainClickElementViewSignal.AddListener(View.ClickElementView);
            // MainRefreshSignal and MainUIRedPacketRefreshSignal both end in View.Refresh, so
            // either signal redraws the view the same way.
            SignalManager.ViewSignalManager.MainUIRedPacketRefreshSignal.AddListener(View.Refresh);
            SignalManager.ViewSignalManager.StartRedPackageCountDownSignal.AddListener(View.StartRedPackageCountDown);
            SignalManager.ViewSignalManager.PlayRedPacketAnimationSignal.AddListener(View.PlayRedPacketAnimation);
            SignalManager.ViewSignalManager.MainRefreshPhoneRedPointSignal.AddListener(View.RefreshPhoneRedPoint);
            SignalManager.ViewSignalManager.MainRefreshBannerAdSignal.AddListener(View.RefreshBannerAd);
            // Keys are the view's trigger listeners, and each maps to one action. The collection
            // initializer calls Dictionary.Add, so two properties returning the same listener
            // would throw at registration.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>
            {
                {
                    View.Home, () =>
                    {
                        // While the first-play beginner guide is active, this button does nothing
                        // at all, not even the click sound. The same guard appears on Theme,
                        // TakePhone, Turntable, PassRedPacket and GetCash, but not on the in-play
                        // tools.
                        if (Model.BeginnerGuidFirstPlayGame)
                        {
                            return;
                        }
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // The view is marked paused before the pause panel opens, so play stays
                        // stopped behind it.
                        View.IsPause = true;
                        UISignalManager.OpenUISignal.Dispatch(new CommandParam
                        {
                            UIName = Name.Pause,
                        });
                    }
                },
                {
                    View.Hint, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // Hint, RefreshPattern, Revocation and GoToLevel only add the click sound
                        // and delegate the whole behaviour to the matching view method.
                        View.HintEvent();
                    }
                },
                {
                    View.RefreshPattern, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        View.RefreshPatternEvent();
                    }
                },
                {
                    View.Revocation, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        View.RevocationEvent();
                    }
                },
                {
                    View.GoToLevel, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        View.GoToLevelEvent();
                    }
                },
                {
                    View.Theme, () =>
                    {
                        if (Model.BeginnerGuidFirstPlayGame)
                        {
                            return;
                        }
                        View.IsPause = true;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        UISignalManager.OpenUISignal.Dispatch(new CommandParam
                        {
                            UIName = Name.Theme,
                        });
                    }
                },
                {
                    View.TakePhone, () =>
                    {
                        if (Model.BeginnerGuidFirstPlayGame)
                        {
                            return;
                        }
                        View.IsPause = true;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // Hides the banner ad before the ChipMain panel opens.
                        View.RefreshBannerAd(false);
                        UISignalManager.OpenUISignal.Dispatch(new CommandParam
                        {
                            UIName = Name.ChipMain,
                        });
                    }
                },
                {
                    View.Turntable, () =>
                    {
                        if (Model.BeginnerGuidFirstPlayGame)
                        {
                            return;
                        }
                        View.IsPause = true;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        UISignalManager.OpenUISignal.Dispatch(new CommandParam
                        {
                            UIName = Name.Turntable,
                        });
                    }
                },
                {
                    View.PassRedPacket, () =>
                    {
                        if (Model.BeginnerGuidFirstPlayGame)
                        {
                            return;
                        }
                        View.IsPause = true;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        UISignalManager.OpenUISignal.Dispatch(new CommandParam
                        {
                            UIName = Name.PassRedPacket,
                        });
                    }
                },
                {
                    View.StartGame, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // The start panel is hidden with SetActiveSilent, and then Init(true) sets
                        // up the board. Here the view itself starts play rather than waiting for
                        // MainInitSignal.
                        View.StartPanel.SetActiveSilent(false);
                        View.Init(true);
                    }
                },
                {
                    View.Editor, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // The editor panel opens without pausing the view or checking the guide
                        // flag.
                        UISignalManager.OpenUISignal.Dispatch(new CommandParam
                        {
                            UIName = Name.EditorPanel,
                        });
                    }
                },
                {
                    View.GetCash, () =>
                    {
                        if (Model.BeginnerGuidFirstPlayGame)
                        {
                            return;
                        }
                        View.IsPause = true;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // Opens the withdrawal panel through Singleton<UISignalManager>.Instance
                        // rather than the UISignalManager member that the other buttons use.
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam
                        {
                            UIName = Name.RedPacketTiXian,
                        });
                    }
                },
                {
                    View.GetADIcon, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // The model flag is set before RedPacketManager handles the ad request
                        // with both flags true.
                        Model.IsCloseMoveRedPacket = true;
                        RedPacketManager.Instance.GetADHandler(true, true);
                    }
                },
                {
                    View.RedPacketOpen, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // The first-packet flag is written and saved before the packet is opened.
                        // After that the guide advances to its next step.
                        Singleton<MainLogicModel>.Instance.Role.FirstRedPackageIsGet = true;
                        Singleton<MainLogicModel>.Instance.SaveData();
                        RedPacketManager.Instance.OpenRedPacket();
                        View.NextBeginnerGuid();
                    }
                },
                {
                    View.RedPacketClose, () =>
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                        // Closing the envelope also moves the beginner guide on, just as opening
                        // it does.
                        RedPacketManager.Instance.CloseRedEnvelope();
                        View.NextBeginnerGuid();
                    }
                },
                {
                    View.BeginnerGuidClick, () =>
                    {
                        // A tap on the guide overlay is ignored until the view has assigned a
                        // pending eliminate action.
                        if (View.BeginnerGuidEliminateAction == null)
                        {
                            return;
                        }
                        View.BeginnerGuidEliminateAction();
                        // The action is cleared after it runs, so one assignment fires at most
                        // once. An action assigned during the call itself is also wiped by this
                        // line.
                        View.BeginnerGuidEliminateAction = null;
                    }
                }
            };
            base.OnRegister();
        }

        /// <summary>
        /// Teardown runs base.OnRemove first, then mirrors OnRegister. The removal list is in a
        /// slightly different order, but it covers the same twelve subscriptions.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.MainInitSignal.RemoveListener(View.Init);
            SignalManager.ViewSignalManager.MainRefreshSignal.RemoveListener(View.Refresh);
            SignalManager.ViewSignalManager.MainSkinRefreshSignal.RemoveListener(View.RefreshSkin);
            SignalManager.ViewSignalManager.MainPauseSignal.RemoveListener(View.Pause);
            SignalManager.ViewSignalManager.MainSetMoveRedPacketSignal.RemoveListener(View.SetMoveRedPacket);
            SignalManager.ViewSignalManager.MainUIRedPacketRefreshSignal.RemoveListener(View.Refresh);
            SignalManager.ViewSignalManager.MainClickElementViewSignal.RemoveListener(View.ClickElementView);
            SignalManager.ViewSignalManager.StartRedPackageCountDownSignal.RemoveListener(View.StartRedPackageCountDown);
            SignalManager.ViewSignalManager.PlayRedPacketAnimationSignal.RemoveListener(View.PlayRedPacketAnimation);
            SignalManager.ViewSignalManager.MainRefreshPhoneRedPointSignal.RemoveListener(View.RefreshPhoneRedPoint);
            SignalManager.ViewSignalManager.MainRefreshBannerAdSignal.RemoveListener(View.RefreshBannerAd);
            // Nulling the table releases the closures, which capture the mediator and its View.
            ViewEventTriggerActions = null;
        }
    }
}
