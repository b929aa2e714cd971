using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 登录模块命令类的基类
    /// </summary>
    public abstract class LoginBaseCommand : CommandBase
    {
        /// <summary>
        /// Model实例
        /// </summary>
        [Inject]
        public LoginModel Model { get; set; }

        /// <summary>
        /// 信号管理器实例
        /// </summary>
        [Inject]
        public LoginSignalManager SignalManager { get; set; }

        /// <summary>
        /// 登录模块服务端发包实例
        /// </summary>
        [Inject]
        public IGSService Service { get; set; }
    }
}
