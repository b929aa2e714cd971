/*
 * Closes a UI by name. If OpenUICommand.CancelLoading returns true for the name, nothing more
 * happens. A non-full-screen UI is removed from every full-screen owner's popup list and hidden. A
 * full-screen UI first hides its own popups, leaves FullScreenUINames and is hidden; if it was the
 * top one, BackOpenFormerUIsSignal brings back the UI beneath. Hide acts only on views still in
 * ActiveUIViews, so closing an already hidden UI does nothing.
 */
using System.Collections.Generic;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 关闭界面：关闭全屏界面时一并关闭它的弹出界面，并重新打开之前的全屏界面
    /// </summary>
    public class CloseUICommand : UIBaseCommand
    {
        [Inject]
        public UIDefine.Name UIName { get; set; }

        public override void Execute()
        {
            Close(Model, SignalManager, UIName);
        }

        public static void Close(UIModel model, UISignalManager signalManager, UIDefine.Name uiName)
        {
            if (OpenUICommand.CancelLoading(uiName))
            {
                return;
            }

            var uiLoadState = model.GetActiveUILoadState(uiName);
            // A UI is full-screen if it is recorded as such or if its loaded data says so. A
            // full-screen UI missing from the list still takes the full-screen path.
            var isFullScreen = model.FullScreenUINames.Contains(uiName) ||
                               (null != uiLoadState && UIDefine.OpenType.FullScreen == uiLoadState.UIData.Type);
            if (!isFullScreen)
            {
                foreach (var popups in model.PopupUINames.Values)
                {
                    popups.Remove(uiName);
                }
                Hide(model, uiLoadState);
                return;
            }

            // Checked before the UI leaves the list, because afterwards the top would be the UI
            // below it.
            var isTop = OpenUICommand.TopFullScreenUIName(model) == uiName;
            HidePopups(model, uiName);
            model.FullScreenUINames.Remove(uiName);
            Hide(model, uiLoadState);
            if (isTop)
            {
                signalManager.BackOpenFormerUIsSignal.Dispatch(uiName);
            }
        }

        /// <summary>
        /// 关闭全屏界面上的弹出界面
        /// </summary>
        public static void HidePopups(UIModel model, UIDefine.Name fullScreenUIName)
        {
            List<UIDefine.Name> popups;
            if (!model.PopupUINames.TryGetValue(fullScreenUIName, out popups))
            {
                return;
            }
            // The entry is removed before hiding, and popups are hidden from the newest to the
            // oldest.
            model.PopupUINames.Remove(fullScreenUIName);
            for (var i = popups.Count - 1; i >= 0; --i)
            {
                Hide(model, model.GetActiveUILoadState(popups[i]));
            }
        }

        /// <summary>
        /// 隐藏界面（隐藏后进入缓存）
        /// </summary>
        public static void Hide(UIModel model, UILoadState uiLoadState)
        {
            // Remove returns false for a view that is already hidden, so repeated closes call
            // UIView.Hide only once.
            if (null == uiLoadState || !model.ActiveUIViews.Remove(uiLoadState) || null == uiLoadState.UIView)
            {
                return;
            }
            uiLoadState.UIView.Hide();
        }
    }
}
