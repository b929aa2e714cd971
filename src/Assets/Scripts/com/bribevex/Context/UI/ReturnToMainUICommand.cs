/*
 * Hides every active UI except the main UI and the SceneLoading UI, then empties the full-screen
 * and popup records. If the main UI is still active it is put back as the only full-screen entry;
 * otherwise an open for it is dispatched with its last show parameters.
 */
namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 回到主界面（大厅）：关闭其它所有界面
    /// </summary>
    public class ReturnToMainUICommand : UIBaseCommand
    {
        public const UIDefine.Name MainUIName = UIDefine.Name.Hall;

        public override void Execute()
        {
            // Loops over a copy so the loop is unaffected if Hide changes ActiveUIViews.
            foreach (var uiLoadState in Model.ActiveUIViews.ToArray())
            {
                if (MainUIName != uiLoadState.UIName && UIDefine.Name.SceneLoading != uiLoadState.UIName)
                {
                    CloseUICommand.Hide(Model, uiLoadState);
                }
            }
            Model.FullScreenUINames.Clear();
            Model.PopupUINames.Clear();

            if (Model.IsUIActive(MainUIName))
            {
                // The record was just cleared, so the still-active main UI is re-registered as the
                // sole full-screen entry without showing it again.
                Model.FullScreenUINames.Add(MainUIName);
                return;
            }
            SignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
            {
                UIName = MainUIName,
                ShowParams = OpenUICommand.GetLastShowParams(MainUIName),
            });
        }
    }
}
