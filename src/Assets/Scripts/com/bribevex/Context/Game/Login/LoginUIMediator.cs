/*
 * Wires the login view to the login signals while the mediator is registered. On register it
 * routes view clicks to OnClick, binds five view signals to view methods, and maps clickable view
 * elements to actions in ViewEventTriggerActions. On remove it undoes the same bindings and drops
 * the map.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DataPacker;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 登录界面 Mediator
    /// </summary>
    public class LoginUIMediator : LoginBaseUIMediator
    {
        /// <summary>
        /// Platform codes passed to View.YYBLogin: QQ is "1" and WX is "2".
        /// </summary>
        public const string Platform_QQ = "1";
        public const string Platform_WX = "2";

        [Inject]
        public LoginUIView View
        {
            get;
            set;
        }

        public override void OnRegister()
        {
            base.OnRegister();

            View.OnClickSignal.AddListener(OnClick);

            // These bind to View.ServerView as it is now; OnRemove removes the same delegates, so
            // ServerView must not be replaced in between or removal will miss them.
            SignalManager.ViewSignalManager.LoginRefreshChooseServerSignal.AddListener(View.ServerView.RefreshInfo);
            SignalManager.ViewSignalManager.LoginShowServerInfoSignal.AddListener(View.ServerView.ShowServerInfo);
            SignalManager.ViewSignalManager.LoginYYBSignal.AddListener(View.ShowYYBLogin);
            SignalManager.ViewSignalManager.LoginSetUIState.AddListener(View.SetUIState);
            SignalManager.ViewSignalManager.LoginJingTouState.AddListener(View.JingTouState);

            // Keyed by trigger listener, so each view element can appear once; a repeated key
            // would throw while the dictionary is built. Click and JumpStoryButton map to empty
            // actions and do nothing here.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {View.YYBLoginView.WeiXinLogin, () =>
                {
                    View.YYBLogin(Platform_WX);
                }},
                {View.YYBLoginView.QQLogin, () =>
                {
                    View.YYBLogin(Platform_QQ);
                }},
                {View.NormalLoginView.GuestLogin, View.GuestLogin},
                {View.DebugLoginView.Login, View.DebugLogin},
                {View.ServerView.ChooseSeverButton, () =>
                {
                    // The server picker opens as its own UI through the UI signal, not inside this
                    // view.
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.LoginChooseServer });
                }},
                {View.Click,()=>{} },
                {View.JumpStoryButton, ()=>{}},
            };
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // The order differs from registration, but each removal is independent, so order does
            // not matter.
            SignalManager.ViewSignalManager.LoginRefreshChooseServerSignal.RemoveListener(View.ServerView.RefreshInfo);
            SignalManager.ViewSignalManager.LoginShowServerInfoSignal.RemoveListener(View.ServerView.ShowServerInfo);
            SignalManager.ViewSignalManager.LoginYYBSignal.RemoveListener(View.ShowYYBLogin);
            SignalManager.ViewSignalManager.LoginJingTouState.RemoveListener(View.JingTouState);
            SignalManager.ViewSignalManager.LoginSetUIState.RemoveListener(View.SetUIState);
            View.OnClickSignal.RemoveListener(OnClick);
            // Dropping the map releases the closures that hold View once the mediator is removed.
            ViewEventTriggerActions = null;
        }
    }
}
