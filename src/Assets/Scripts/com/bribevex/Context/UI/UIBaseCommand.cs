/*
 * Base for the UI commands, giving each the shared UIModel and UISignalManager through injection.
 */
namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 界面命令的基类
    /// </summary>
    public abstract class UIBaseCommand : CommandBase
    {
        [Inject]
        public UIModel Model { get; set; }

        [Inject]
        public UISignalManager SignalManager { get; set; }
    }
}
