/*
 * Closes the main UI and opens the login UI through UISignalManager, guarded by the static
 * IsCanUse flag so it acts only once until something sets the flag true again.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.CloseUICommand;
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
        /// 执行命令：关闭主界面，回到登录界面
        /// </summary>
        public override void Execute()
        {
            if (!IsCanUse)
            {
                return;
            }
            // Cleared before the UI signals go out, so repeated dispatches in between return
            // early.
            IsCanUse = false;
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.Main);
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.Login });
        }
    }
}
