/*
 * Builds the login module's bindings. The LoginSignalManager and LoginModel instances and
 * LoginStartCommand go to the generic MapBindings. Each command signal held by the
 * LoginSignalManager singleton is then bound to the command class that runs when that signal is
 * dispatched. Finally, LoginUIView is paired with LoginUIMediator.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 登录模块的Context
    /// </summary>
    public class LoginContext : SignalMVCSContext<LoginStartSignal>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LoginContext(MonoBehaviour view) : base(view)
        {

        }

        /// <summary>
        /// 绑定命令类
        /// </summary>
        protected override void MapBindings()
        {
            //绑定信号类和model类为单例
            MapBindings<LoginSignalManager, LoginModel, LoginStartCommand>(LoginSignalManager.Instance, LoginModel.Instance);

            //绑定各个信号对应的命令类
            CommandBinder.Bind(Singleton<LoginSignalManager>.Instance.CommandSignalManager.CreateHumanSignal).To<CreateHumanCommand>();
            CommandBinder.Bind(Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginEnterSignal).To<LoginEnterCommand>();
            CommandBinder.Bind(Singleton<LoginSignalManager>.Instance.CommandSignalManager.ShowReloginMessageBoxSignal).To<ShowReloginMessageBoxCommand>();
            // ReloginSignal reaches ReloginCommand, and LoginQuitGameCommand dispatches this
            // signal after setting ReloginCommand.IsCanUse back to true.
            CommandBinder.Bind(Singleton<LoginSignalManager>.Instance.CommandSignalManager.ReloginSignal).To<ReloginCommand>();
            CommandBinder.Bind(Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginQuitGameSignal).To<LoginQuitGameCommand>();

            //绑定界面
            BindUIView<LoginUIView, LoginUIMediator>();
        }
    }
}
