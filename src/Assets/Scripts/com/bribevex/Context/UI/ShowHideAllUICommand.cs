/*
 * Sets the visibility and raycast blocking of every active view to IsShow together; nothing is
 * closed and the UI records stay untouched.
 */
namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 显示或隐藏（不关闭）所有打开的界面
    /// </summary>
    public class ShowHideAllUICommand : UIBaseCommand
    {
        [Inject]
        public bool IsShow { get; set; }

        public override void Execute()
        {
            foreach (var uiLoadState in Model.ActiveUIViews)
            {
                // States whose view has not been created yet are skipped.
                if (null == uiLoadState.UIView)
                {
                    continue;
                }
                uiLoadState.UIView.IsVisible = IsShow;
                uiLoadState.UIView.IsBlocksRaycasts = IsShow;
            }
        }
    }
}
