namespace com.bribevex.Context.Game.MainLogic
{
    /// <summary>
    /// 主逻辑模块启动的命令类：Model由GameStartCommand统一初始化，界面由登录打开
    /// </summary>
    public class MainLogicStartCommand : CommandBase
    {
        /// <summary>
        /// 命令执行时调用的函数
        /// </summary>
        public override void Execute()
        {
        }
    }
}
