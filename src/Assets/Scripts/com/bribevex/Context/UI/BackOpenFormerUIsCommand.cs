/*
 * Runs after the top full-screen UI closes. It finds the new top full-screen UI and returns to the
 * main UI if there is none. Otherwise it reopens that UI with its last show parameters, flagged as
 * a back-open, unless the UI is still active.
 */
namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 关闭最上层的全屏界面后：重新打开之前的全屏界面，没有就回到主界面
    /// </summary>
    public class BackOpenFormerUIsCommand : UIBaseCommand
    {
        /// <summary>
        /// 刚关闭的界面
        /// </summary>
        [Inject]
        public UIDefine.Name ClosedUIName { get; set; }

        public override void Execute()
        {
            var formerUIName = OpenUICommand.TopFullScreenUIName(Model);
            if (null == formerUIName)
            {
                SignalManager.ReturnToMainUISignal.Dispatch();
                return;
            }
            if (Model.IsUIActive(formerUIName.Value))
            {
                return;
            }
            SignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
            {
                UIName = formerUIName.Value,
                ShowParams = OpenUICommand.GetLastShowParams(formerUIName.Value),
                IsBackOpen = true,
            });
        }
    }
}
