using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.Context.UI.CloseUICommand;
using com.bribevex.Context.UI.OpenUICommand;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 登录指令
    /// </summary>
    public class LoginEnterCommand : LoginBaseCommand
    {
        [Inject]
        public bool isDefault { get; set; }

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Execute()
        {
        }
    }
}
