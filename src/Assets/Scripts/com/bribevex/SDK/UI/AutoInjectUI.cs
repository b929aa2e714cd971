/*
 * Gets or adds a UI component on a GameObject. The first time it is touched, AutoUIInjectFactory
 * fills its [AutoUIInject] fields, and then OnRegister runs. The factory points each injected
 * EventTriggerListener's click delegate at OnClick. OnClick looks the clicked listener up in
 * ViewEventTriggerActions and runs the mapped action, so subclasses bind buttons by adding entries
 * in their OnRegister override.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 可以自动注入[AutoUIInject]字段的界面：注入的EventTriggerListener点击时回调OnClick
    /// </summary>
    public interface IAutoInjectUI
    {
        Transform Transform { get; }

        RectTransform RectTransform { get; }

        void OnClick(GameObject go, PointerEventData eventData);
    }

    /// <summary>
    /// 挂在界面子节点上的自动注入组件：注入后调用一次OnRegister，点击事件按ViewEventTriggerActions分发
    /// </summary>
    public class AutoInjectUI : MonoBehaviour, IAutoInjectUI
    {
        /// <summary>
        /// The base OnRegister creates this empty. Subclasses must call base.OnRegister before
        /// adding listener-to-action entries, and until then OnClick ignores every click.
        /// </summary>
        [NonSerialized] public Dictionary<EventTriggerListener, Action> ViewEventTriggerActions;

        [NonSerialized] private bool _isInjected;
        [NonSerialized] private RectTransform _rectTransform;

        public Transform Transform
        {
            get { return transform; }
        }

        public RectTransform RectTransform
        {
            get { return _rectTransform ?? (_rectTransform = transform as RectTransform ?? GetComponent<RectTransform>()); }
        }

        /// <summary>
        /// 字段注入完成后调用一次
        /// </summary>
        protected virtual void OnRegister()
        {
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>();
        }

        public void OnClick(GameObject go, PointerEventData eventData)
        {
            if (null == ViewEventTriggerActions || null == go)
            {
                return;
            }
            // The clicked object's own listener is the key. A click on a listener that was never
            // added, or that is mapped to null, does nothing.
            var listener = go.GetComponent<EventTriggerListener>();
            Action action;
            if (null != listener && ViewEventTriggerActions.TryGetValue(listener, out action) && null != action)
            {
                action();
            }
        }

        /// <summary>
        /// 取得物体上的T，没有就加上；第一次取得时注入字段并OnRegister
        /// </summary>
        public static T TouchAutoInjectUI<T>(GameObject go) where T : AutoInjectUI
        {
            return TouchAutoInjectUI(go, typeof(T)) as T;
        }

        public static AutoInjectUI TouchAutoInjectUI(GameObject go, Type type)
        {
            if (null == go || null == type || !typeof(AutoInjectUI).IsAssignableFrom(type))
            {
                LogManager.LogError("TouchAutoInjectUI失败", go, type);
                return null;
            }
            var autoInjectUI = go.GetComponent(type) as AutoInjectUI;
            if (null == autoInjectUI)
            {
                autoInjectUI = go.AddComponent(type) as AutoInjectUI;
            }
            if (null != autoInjectUI && !autoInjectUI._isInjected)
            {
                // The flag is set before injecting. A self-path field of this same type sends
                // injection back here for this same object, and the flag makes that call return
                // without injecting again.
                autoInjectUI._isInjected = true;
                Singleton<AutoUIInjectFactory>.Instance.GetUIInject(autoInjectUI);
                // OnRegister runs after the fields are injected, so overrides can use them.
                autoInjectUI.OnRegister();
            }
            return autoInjectUI;
        }
    }

    public static class AutoInjectUIExtensions
    {
        public static T TouchAutoInjectUI<T>(this GameObject go) where T : AutoInjectUI
        {
            return AutoInjectUI.TouchAutoInjectUI<T>(go);
        }

        public static AutoInjectUI TouchAutoInjectUI(this GameObject go, Type type)
        {
            return AutoInjectUI.TouchAutoInjectUI(go, type);
        }
    }
}
