using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.Context.UI.CloseUICommand;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 重登录命令
    /// </summary>
    public class ReloginCommand : LoginBaseCommand
    {
        /// <summary>
        /// 是否允许重登录
        /// </summary>
        public static bool IsCanUse = true;

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Execute()
        {

        }
    }
}
