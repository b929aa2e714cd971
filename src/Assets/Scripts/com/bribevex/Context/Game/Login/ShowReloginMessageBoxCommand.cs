using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 展示重登录遮罩的命令类
    /// </summary>
    public class ShowReloginMessageBoxCommand : LoginBaseCommand
    {
        /// <summary>
        /// 命令执行时调用的函数
        /// </summary>
        public override void Execute()
        {
            
        }
    }
}
