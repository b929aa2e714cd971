/*
 * Login screen and its parts. When shown, it displays the last used server and chooses which login
 * options are visible. Each login path ends in OnLoginSuccess, which puts the account and SDK data
 * on LoginModel and dispatches LoginEnterSignal for LoginEnterCommand. The element views hold the
 * controls for the server, the two YYB platforms, guest login and debug login.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 登录界面：选服，应用宝（微信/QQ）登录、游客登录、调试登录；登录成功后进入游戏
    /// </summary>
    public class LoginUIView : LoginBaseUIView
    {
        /// <summary>
        /// 当前选择的服务器
        /// </summary>
        [AutoUIInject("ServerView")]
        public LoginServerElementView ServerView;

        /// <summary>
        /// 应用宝登录：微信、QQ
        /// </summary>
        [AutoUIInject("YYBLoginView")]
        public LoginYYBElementView YYBLoginView;

        /// <summary>
        /// 游客登录
        /// </summary>
        [AutoUIInject("NormalLoginView")]
        public LoginNormalElementView NormalLoginView;

        /// <summary>
        /// 调试登录：输入账号
        /// </summary>
        [AutoUIInject("DebugLoginView")]
        public LoginDebugElementView DebugLoginView;

        /// <summary>
        /// 开场镜头时点击屏幕
        /// </summary>
        [AutoUIInject("Click")]
        public EventTriggerListener Click;

        /// <summary>
        /// 跳过开场镜头
        /// </summary>
        [AutoUIInject("JumpStoryButton")]
        public EventTriggerListener JumpStoryButton;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // RefreshInfo also makes the last server the selected ServerId, unless that server is
            // not found.
            ServerView.RefreshInfo(ManagerMediator.GameRecord.System.LastServerId);
            SetUIState();
        }

        /// <summary>
        /// 显示登录方式：应用宝登录和游客登录，调试包还有调试登录
        /// </summary>
        public void SetUIState()
        {
            // Leaves any opening-shot state first, which also shows the server info again.
            JingTouState(false);
            GameObjectHelper.SetActiveSilent(YYBLoginView.Transform.gameObject, true);
            GameObjectHelper.SetActiveSilent(NormalLoginView.Transform.gameObject, true);
            // The debug login panel is shown only when NativeCodeGlobalInterface.IsDebug() returns
            // true.
            GameObjectHelper.SetActiveSilent(DebugLoginView.Transform.gameObject, NativeCodeGlobalInterface.IsDebug());
        }

        /// <summary>
        /// 只显示应用宝登录
        /// </summary>
        public void ShowYYBLogin()
        {
            GameObjectHelper.SetActiveSilent(YYBLoginView.Transform.gameObject, true);
            // Only guest login is hidden; the debug panel keeps whatever state SetUIState gave it.
            GameObjectHelper.SetActiveSilent(NormalLoginView.Transform.gameObject, false);
        }

        /// <summary>
        /// 开场镜头：播放时只能点屏幕或跳过，登录相关的都藏起来
        /// </summary>
        public void JingTouState(bool isPlaying)
        {
            GameObjectHelper.SetActiveSilent(Click.gameObject, isPlaying);
            GameObjectHelper.SetActiveSilent(JumpStoryButton.gameObject, isPlaying);
            // The server element is hidden while the shot plays and shown again when it stops.
            ServerView.ShowServerInfo(!isPlaying);
        }

        /// <summary>
        /// 应用宝登录
        /// </summary>
        public void YYBLogin(string platform)
        {
            // The platform string is passed to SignInSDK as it is, and the result comes back
            // through OnLoginSuccess.
            SignInSDK.Login(platform, OnLoginSuccess);
        }

        /// <summary>
        /// 游客登录
        /// </summary>
        public void GuestLogin()
        {
            SignInSDK.Login(SignInSDK.PlatformGuest, OnLoginSuccess);
        }

        /// <summary>
        /// 调试登录：用输入的账号，不走SDK
        /// </summary>
        public void DebugLogin()
        {
            // Spaces around the input are dropped, so an account made only of spaces counts as
            // empty.
            var account = DebugLoginView.Account.text.Trim();
            if (string.IsNullOrEmpty(account))
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入账号");
                return;
            }
            // Passing null SDK data makes the entry signal carry true, so LoginEnterCommand sets
            // IsLoginSDK to false.
            OnLoginSuccess(account, null);
        }

        /// <summary>
        /// 登录成功：记下账号和SDK数据（游客没有），进入游戏
        /// </summary>
        private void OnLoginSuccess(string account, SDKData sdkData)
        {
            LoginModel.Instance.AccountId = account;
            LoginModel.Instance.SDKData = sdkData;
            // The account and SDK data are set on LoginModel before the dispatch, so the command
            // sees them when it runs.
            SignalManager.CommandSignalManager.LoginEnterSignal.Dispatch(null == sdkData);
        }
    }

    /// <summary>
    /// 登录界面的服务器信息
    /// </summary>
    public class LoginServerElementView : UIElementView
    {
        [AutoUIInject("ServerName")]
        public Text ServerName;

        [AutoUIInject("ChooseSeverButton")]
        public EventTriggerListener ChooseSeverButton;

        public LoginServerElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        /// <summary>
        /// 显示选择的服务器（ServerListConfig里的）
        /// </summary>
        public void RefreshInfo(int serverId)
        {
            // Looks the server up through LoginModel; null means the id is unknown or not shown.
            var serverData = LoginModel.Instance.GetLoginChooseServerDataById(serverId);
            if (null == serverData)
            {
                LogManager.LogWarning("服务器不存在或不显示", serverId);
                return;
            }
            // An unknown id leaves both the selected ServerId and the displayed name unchanged.
            LoginModel.Instance.ServerId = serverId;
            ServerName.text = serverData.ServerInfo.Name;
        }

        public void ShowServerInfo(bool isShow)
        {
            // Toggles the whole server element, including the server choice button.
            GameObjectHelper.SetActiveSilent(Transform.gameObject, isShow);
        }
    }

    /// <summary>
    /// 应用宝登录：微信、QQ
    /// </summary>
    public class LoginYYBElementView : UIElementView
    {
        [AutoUIInject("WeiXinLogin")]
        public EventTriggerListener WeiXinLogin;

        [AutoUIInject("QQLogin")]
        public EventTriggerListener QQLogin;

        /// <summary>
        /// The constructor only passes the transform and click delegate on to UIElementView; the
        /// WeiXin and QQ handlers are not set here.
        /// </summary>
        public LoginYYBElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }
    }

    /// <summary>
    /// 游客登录
    /// </summary>
    public class LoginNormalElementView : UIElementView
    {
        [AutoUIInject("GuestLogin")]
        public EventTriggerListener GuestLogin;

        public LoginNormalElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }
    }

    /// <summary>
    /// 调试登录
    /// </summary>
    public class LoginDebugElementView : UIElementView
    {
        [AutoUIInject("Account")]
        public InputField Account;

        [AutoUIInject("Login")]
        public EventTriggerListener Login;

        public LoginDebugElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }
    }
}
