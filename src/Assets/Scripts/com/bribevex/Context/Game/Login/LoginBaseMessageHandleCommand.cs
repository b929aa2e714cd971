namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 登录模块消息处理命令的基类
    /// </summary>
    public abstract class LoginBaseMessageHandleCommand : LoginBaseCommand, IMessageHandleCommand
    {
        /// <summary>
        /// 消息体
        /// </summary>
        [Inject]
        public object MessageContent { get; set; }
    }
}
