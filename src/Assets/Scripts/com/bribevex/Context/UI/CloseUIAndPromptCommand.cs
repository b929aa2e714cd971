/*
 * Closes the named UI through CloseUICommand.Close, with all of its full-screen and popup
 * handling, then dispatches a prompt showing PromptText.
 */
namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 关闭界面并提示功能暂未开放
    /// </summary>
    public class CloseUIAndPromptCommand : UIBaseCommand
    {
        public const string PromptText = "功能暂未开放";

        [Inject]
        public UIDefine.Name UIName { get; set; }

        public override void Execute()
        {
            CloseUICommand.Close(Model, SignalManager, UIName);
            SignalManager.ShowPromptSignal.Dispatch(PromptText);
        }
    }
}
