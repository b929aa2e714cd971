/*
 * Sends the player back to the login UI through ReloginSignal, then calls AllSDKManager.Logout.
 */
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.Login
{

    /// <summary>
    /// 断开登录服连接指令
    /// </summary>
    public class LoginQuitGameCommand : LoginBaseCommand
    {
        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Execute()
        {
            // Reset first, because ReloginCommand returns immediately while this flag is false.
            ReloginCommand.IsCanUse = true; 
            LoginSignalManager.Instance.CommandSignalManager.ReloginSignal.Dispatch();
            AllSDKManager.Logout();
        }
    }
}
