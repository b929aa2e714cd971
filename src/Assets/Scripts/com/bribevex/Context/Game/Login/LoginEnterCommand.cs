/*
 * Finishes login after an account has been chosen. It stores channel and account data, runs every
 * model's login callbacks, then closes the login screen and opens the main screen.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.CloseUICommand;
using static com.bribevex.Context.UI.OpenUICommand;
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
        /// 执行命令：记下登录的账号和服务器，关闭登录界面，和LoginModel.GotoLogin一样进入游戏
        /// </summary>
        public override void Execute()
        {
            // isDefault comes from LoginEnterSignal; LoginUIView dispatches true when no SDK data
            // came back, as with the debug login.
            Model.IsLoginSDK = !isDefault;
            Model.Channel = ManagerMediator.ConfigManager.ChannelConfig.ChannelID.ToString();
            ManagerMediator.GameRecord.System.SetServerIds(Model.ServerId);
            // A null password is saved as an empty string.
            ManagerMediator.GameRecord.SaveAccoundInfo(Model.AccountId, Model.Password ?? string.Empty, Model.Channel, Model.SDKData);

            // Model callbacks run before the screens switch, so Main opens after every registered
            // model has handled the login.
            ContextUtils.HumanLogin();
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.Login);
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.Main });
        }
    }
}
