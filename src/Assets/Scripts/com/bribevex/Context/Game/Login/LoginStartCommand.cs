using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.CloseUICommand;
using static com.bribevex.Context.UI.OpenUICommand;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 开始登录的命令类
    /// </summary>
    public class LoginStartCommand : CommandBase
    {
        /// <summary>
        /// 命令执行时调用的函数
        /// </summary>
        public override void Execute()
        {
            
        }
    }
}
