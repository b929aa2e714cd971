namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 切换场景前关闭所有界面，并销毁切场景时要回收的缓存界面
    /// </summary>
    public class CloseAllUIBeforeChangeSceneCommand : UIBaseCommand
    {
        public override void Execute()
        {
            // Loops over a copy because Hide removes entries from ActiveUIViews.
            foreach (var uiLoadState in Model.ActiveUIViews.ToArray())
            {
                if (UIDefine.Name.SceneLoading != uiLoadState.UIName)
                {
                    CloseUICommand.Hide(Model, uiLoadState);
                }
            }
            // Records are cleared after hiding, so no popup or full-screen entry survives into the
            // next scene.
            Model.FullScreenUINames.Clear();
            Model.PopupUINames.Clear();
            Model.DestroyAllCachedUIViews();
        }
    }
}
