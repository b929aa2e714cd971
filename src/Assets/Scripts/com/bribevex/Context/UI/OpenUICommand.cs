/*
 * Opens a UI by name: an already active one is shown at once, otherwise its view is created in a
 * coroutine and shown when loading ends. Three static collections are shared by every command
 * instance: names being loaded, names closed while loading (set through CancelLoading), and the
 * last show parameters of each name. ClearStates empties all three. Show keeps the UI records in
 * stack order. A full-screen UI moves to the end of FullScreenUINames and may first hide the
 * previous top one with its popups. Any other UI is filed as a popup under the current top
 * full-screen UI.
 */
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 打开界面：创建（或从缓存取出）界面并显示。
    /// 全屏界面隐藏之前的全屏界面（关闭时再打开它），弹出界面记在当前全屏界面下
    /// </summary>
    public class OpenUICommand : UIBaseCommand
    {
        /// <summary>
        /// Injected as Param; IsPlayTween and IsBackOpen are handed unchanged to the view's Show
        /// call.
        /// </summary>
        public class CommandParam
        {
            public UIDefine.Name UIName;
            public object[] ShowParams;
            public bool IsPlayTween = true;

            /// <summary>
            /// 关闭上层界面后重新打开
            /// </summary>
            public bool IsBackOpen;
        }

        // 正在加载的界面，以及加载中就被关闭的界面
        private static readonly HashSet<UIDefine.Name> s_LoadingUINames = new HashSet<UIDefine.Name>();
        /// <summary>
        /// A name enters this set only through CancelLoading while it is loading. It leaves when a
        /// new Execute for that name arrives or when OpenAsync consumes it after the load.
        /// </summary>
        private static readonly HashSet<UIDefine.Name> s_CancelledUINames = new HashSet<UIDefine.Name>();

        // 界面最后一次打开的参数，重新打开时再用
        private static readonly Dictionary<UIDefine.Name, object[]> s_LastShowParams = new Dictionary<UIDefine.Name, object[]>();

        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
            if (null == Param)
            {
                return;
            }
            var uiName = Param.UIName;
            // A fresh open overrides an earlier cancel, so a UI closed and reopened while still
            // loading is shown when the load ends.
            s_CancelledUINames.Remove(uiName);
            // A second open during loading is dropped, and its ShowParams are not recorded; the
            // running load shows the UI with the first request's param.
            if (s_LoadingUINames.Contains(uiName))
            {
                return;
            }
            // Recorded before showing so GetLastShowParams can hand them back later, as
            // ReturnToMainUICommand does; a null array is stored as null.
            s_LastShowParams[uiName] = Param.ShowParams;

            // An already loaded UI needs no coroutine and is shown in this call.
            var uiLoadState = Model.GetActiveUILoadState(uiName);
            if (null != uiLoadState)
            {
                Show(Model, uiLoadState, Param);
                return;
            }

            // Marked before the coroutine starts so repeated opens and CancelLoading see the load
            // at once.
            s_LoadingUINames.Add(uiName);
            // The failure and cancel paths in OpenAsync reset this to -1; a successful show leaves
            // it as set here.
            Model.OpenUIStartTime = ManagerMediator.SystemTimeManager.ServerTime;
            // Paired with the Release in OpenAsync's finally block.
            Retain();
            ContextEntranceUtils.StaticStartCoroutine(OpenAsync(Param));
        }

        private IEnumerator OpenAsync(CommandParam param)
        {
            UILoadState uiLoadState = null;
            try
            {
                // The callback stores the state; it stays null if CreateUIView never reports one.
                yield return Model.CreateUIView(param.UIName, state => uiLoadState = state);
            }
            finally
            {
                // Done in finally so a failed load cannot leave the name marked as loading, which
                // would make every later open of it return early.
                s_LoadingUINames.Remove(param.UIName);
                Release();
            }

            // Nothing to show after a failed load, so only the start time is cleared.
            if (null == uiLoadState || null == uiLoadState.UIView)
            {
                Model.OpenUIStartTime = -1;
                yield break;
            }
            // Remove returns true only if CancelLoading ran during this load and no newer Execute
            // cleared it; the loaded state is then disposed instead of shown.
            if (s_CancelledUINames.Remove(param.UIName))
            {
                // 加载中就被关闭了
                Model.OpenUIStartTime = -1;
                uiLoadState.DoDispose();
                yield break;
            }
            Show(Model, uiLoadState, param);
        }

        private static void Show(UIModel model, UILoadState uiLoadState, CommandParam param)
        {
            var uiName = uiLoadState.UIName;
            // Read before this UI's name is pushed, so this is the full-screen UI that was on top
            // before the call, or null when none is open.
            var fullScreenName = TopFullScreenUIName(model);
            if (UIDefine.OpenType.FullScreen == uiLoadState.UIData.Type)
            {
                // No hiding when there is no full-screen UI, when this UI already is the top one,
                // or when UIView.CanBackOpenTo rejects this name.
                if (null != fullScreenName && fullScreenName.Value != uiName && UIView.CanBackOpenTo(uiName))
                {
                    // 之前的全屏界面连同它的弹出界面一起隐藏
                    CloseUICommand.HidePopups(model, fullScreenName.Value);
                    CloseUICommand.Hide(model, model.GetActiveUILoadState(fullScreenName.Value));
                }
                // Remove then Add moves an existing entry to the end, so the list holds no
                // duplicates and its last item is the top; e.g. [Hall, Bag] opening Hall becomes
                // [Bag, Hall].
                model.FullScreenUINames.Remove(uiName);
                model.FullScreenUINames.Add(uiName);
            }
            else if (null != fullScreenName && fullScreenName.Value != uiName)
            {
                // A non-full-screen UI is filed under the top full-screen UI. With no full-screen
                // UI open, or when that UI is itself the top name, it is tracked only in
                // ActiveUIViews.
                List<UIDefine.Name> popups;
                if (!model.PopupUINames.TryGetValue(fullScreenName.Value, out popups))
                {
                    popups = new List<UIDefine.Name>();
                    model.PopupUINames.Add(fullScreenName.Value, popups);
                }
                // Same move-to-end rule as the full-screen list, so a reopened popup becomes the
                // last of its group.
                popups.Remove(uiName);
                popups.Add(uiName);
            }

            // The most recently shown state ends up last in ActiveUIViews.
            model.ActiveUIViews.Remove(uiLoadState);
            model.ActiveUIViews.Add(uiLoadState);
            uiLoadState.UIView.Show(param.IsPlayTween, param.ShowParams, param.IsBackOpen);
        }

        /// <summary>
        /// 最上层的全屏界面
        /// </summary>
        public static UIDefine.Name? TopFullScreenUIName(UIModel model)
        {
            // Returns null for an empty list instead of indexing it; otherwise the last entry,
            // which Show keeps as the top.
            return model.FullScreenUINames.Count > 0 ? model.FullScreenUINames[model.FullScreenUINames.Count - 1] : (UIDefine.Name?)null;
        }

        /// <summary>
        /// 界面最后一次打开时的参数
        /// </summary>
        public static object[] GetLastShowParams(UIDefine.Name uiName)
        {
            object[] showParams;
            // Null when the name was never opened through Execute since the last ClearStates.
            return s_LastShowParams.TryGetValue(uiName, out showParams) ? showParams : null;
        }

        /// <summary>
        /// 界面模块重新启动：忘掉加载中的界面与打开参数
        /// </summary>
        public static void ClearStates()
        {
            // A load already running still finishes and shows its UI afterwards, because its
            // cancel flag is gone too.
            s_LoadingUINames.Clear();
            s_CancelledUINames.Clear();
            s_LastShowParams.Clear();
        }

        /// <summary>
        /// 界面正在加载：关闭它就是加载完不显示
        /// </summary>
        public static bool CancelLoading(UIDefine.Name uiName)
        {
            // False when no load for this name is in progress. The flag added here is only read
            // when that load finishes.
            if (!s_LoadingUINames.Contains(uiName))
            {
                return false;
            }
            s_CancelledUINames.Add(uiName);
            return true;
        }
    }
}
