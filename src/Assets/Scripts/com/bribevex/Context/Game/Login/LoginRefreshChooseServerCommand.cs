using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 刷新选择服务的命令类
    /// </summary>
    public class LoginRefreshChooseServerCommand : LoginBaseCommand
    {
        /// <summary>
        /// 命令执行时调用的函数
        /// </summary>
        public override void Execute()
        {

        }
    }
}
