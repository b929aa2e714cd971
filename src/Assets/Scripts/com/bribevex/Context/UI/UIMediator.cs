/*
 * Base mediator that turns clicks on EventTriggerListener components into actions. A subclass
 * fills ViewEventTriggerActions with one action per listener, and ArrayViewEventTriggerActions
 * with an action that takes the index within a listener array; both must be set before OnRegister
 * runs. OnRegister gives every listener that has no click delegate one that routes to OnClick, and
 * leaves existing delegates in place. OnClick looks the listener up in the single-listener map
 * first, then scans the arrays in dictionary order, and runs only the first match.
 */
using System;
using System.Collections.Generic;
using com.bribevex.SDK.UI;
using strange.extensions.mediation.impl;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 界面Mediator的基类：按ViewEventTriggerActions / ArrayViewEventTriggerActions分发界面的点击
    /// </summary>
    public class UIMediator : Mediator
    {
        [Inject]
        public UISignalManager UISignalManager { get; set; }

        [Inject]
        public UIModel UIModel { get; set; }

        /// <summary>
        /// 点击某个EventTriggerListener时执行的动作
        /// </summary>
        public Dictionary<EventTriggerListener, Action> ViewEventTriggerActions;

        /// <summary>
        /// 点击一组EventTriggerListener中的某个时，以它在组里的序号执行的动作
        /// </summary>
        public Dictionary<EventTriggerListener[], Action<int>> ArrayViewEventTriggerActions;

        /// <summary>
        /// 还没有点击回调的监听直接回调OnClick（界面注入的监听已经经界面的OnClickSignal回调OnClick）
        /// </summary>
        public override void OnRegister()
        {
            // Either map may be null; only the maps a subclass has set get wired.
            if (null != ViewEventTriggerActions)
            {
                foreach (var listener in ViewEventTriggerActions.Keys)
                {
                    TouchClickDelegate(listener);
                }
            }

            if (null != ArrayViewEventTriggerActions)
            {
                foreach (var listeners in ArrayViewEventTriggerActions.Keys)
                {
                    if (null == listeners)
                    {
                        continue;
                    }
                    foreach (var listener in listeners)
                    {
                        TouchClickDelegate(listener);
                    }
                }
            }
        }

        /// <summary>
        /// This does nothing, so the click delegates set up in OnRegister stay on the listeners
        /// after the mediator is removed.
        /// </summary>
        public override void OnRemove()
        {
        }

        private void TouchClickDelegate(EventTriggerListener listener)
        {
            // A listener that already has a delegate keeps it. As a result, a handler set
            // elsewhere is not overwritten, and calling OnRegister twice does not stack closures.
            if (null != listener && null == listener.OnClickDelegate)
            {
                // The closure captures the listener itself and ignores the GameObject and event
                // data, so OnClick can find the action keyed by that component.
                listener.OnClickDelegate = (go, data) => OnClick(listener);
            }
        }

        /// <summary>
        /// 界面的点击：执行监听对应的动作
        /// </summary>
        public void OnClick(EventTriggerListener listener)
        {
            if (null == listener)
            {
                return;
            }

            Action action;
            // A listener found in the single map returns here even when its action is null. Any
            // array entry for the same listener is then never reached.
            if (null != ViewEventTriggerActions && ViewEventTriggerActions.TryGetValue(listener, out action))
            {
                if (null != action)
                {
                    action();
                }
                return;
            }

            if (null == ArrayViewEventTriggerActions)
            {
                return;
            }
            foreach (var pair in ArrayViewEventTriggerActions)
            {
                // Array.IndexOf finds the position by equality. For example, a click on the third
                // listener of an array passes index 2 to that array's action. A listener that
                // appears in several arrays runs only the first array the dictionary yields.
                var index = null == pair.Key ? -1 : Array.IndexOf(pair.Key, listener);
                if (index >= 0)
                {
                    if (null != pair.Value)
                    {
                        pair.Value(index);
                    }
                    return;
                }
            }
        }
    }
}
