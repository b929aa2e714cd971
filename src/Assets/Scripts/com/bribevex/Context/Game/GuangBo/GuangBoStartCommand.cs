/*
 * Start command for the broadcast module; Execute does nothing.
 */
namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// 公告模块的启动命令
    /// </summary>
    public class GuangBoStartCommand : CommandBase
    {
        public override void Execute()
        {
        }
    }
}
