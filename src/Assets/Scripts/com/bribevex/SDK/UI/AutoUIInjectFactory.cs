/*
 * Fills a view's [AutoUIInject] fields by reflection, resolving each field to a node under the
 * view's transform and converting that node into the field's type. GetUIInject picks the root and
 * the click callback from the target, and GetInjectFields supplies the cached field list.
 * GetSingle or GetArray then find the nodes, and GetOnNode converts them. Nested AutoInjectUI
 * fields go through AutoInjectUI.TouchAutoInjectUI. Nested UIElementView fields are constructed,
 * injected recursively, given scroll content when their type needs it, and registered either now
 * or when the owning view starts.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 界面字段自动注入：按[AutoUIInject]的路径在界面节点下找到子节点，填入组件、GameObject、Transform、
    /// 数组、AutoInjectUI子界面和UIElementView子界面；注入的EventTriggerListener点击时回调界面的OnClick
    /// </summary>
    public class AutoUIInjectFactory
    {
        /// <summary>
        /// NonPublic lets private fields be injected, and the same flags let CreateElementView
        /// reach non-public constructors.
        /// </summary>
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // 带滚动内容的子界面要的滚动内容组件（子类在前）
        private static readonly KeyValuePair<Type, Type>[] s_ScrollContentTypes =
        {
            new KeyValuePair<Type, Type>(typeof(UIScrollToggleElementView), typeof(UIToggleScrollViewContent)),
            new KeyValuePair<Type, Type>(typeof(UIScrollMultiElementView), typeof(UIMultiSmartScrollViewContent)),
            new KeyValuePair<Type, Type>(typeof(UIScrollElementView), typeof(UISmartScrollViewContent)),
            new KeyValuePair<Type, Type>(typeof(UIScrollMapElementView), typeof(UIMapScrollViewContent)),
        };

        private readonly Dictionary<Type, List<KeyValuePair<FieldInfo, AutoUIInjectAttribute>>> _injectFields =
            new Dictionary<Type, List<KeyValuePair<FieldInfo, AutoUIInjectAttribute>>>();

        /// <summary>
        /// 注入target的所有[AutoUIInject]字段：target是UIView、AutoInjectUI或UIElementView
        /// </summary>
        public void GetUIInject(object target)
        {
            if (null == target)
            {
                return;
            }

            Transform root;
            EventTriggerListener.PointerDelegate onClick;
            var autoInjectUI = target as IAutoInjectUI;
            var elementView = target as UIElementView;
            // For a plain Component target, onClick stays null, so GetOnNode leaves the delegates
            // of the listeners it injects as they were.
            if (null != autoInjectUI)
            {
                root = autoInjectUI.Transform;
                onClick = autoInjectUI.OnClick;
            }
            else if (null != elementView)
            {
                root = elementView.Transform;
                onClick = elementView.OnClickDelegate;
            }
            else
            {
                var component = target as Component;
                if (null == component)
                {
                    LogManager.LogError("不能注入的界面类型", target.GetType());
                    return;
                }
                root = component.transform;
                onClick = null;
            }

            foreach (var pair in GetInjectFields(target.GetType()))
            {
                var field = pair.Key;
                var attribute = pair.Value;
                var value = field.FieldType.IsArray
                    ? GetArray(root, field.FieldType.GetElementType(), attribute, field.Name, onClick)
                    : GetSingle(root, field.FieldType, attribute, field.Name, onClick);
                // The field is overwritten even when resolution fails. A single value is then left
                // null, and an array field gets an empty array.
                field.SetValue(target, value);
            }
        }

        private List<KeyValuePair<FieldInfo, AutoUIInjectAttribute>> GetInjectFields(Type type)
        {
            List<KeyValuePair<FieldInfo, AutoUIInjectAttribute>> fields;
            if (_injectFields.TryGetValue(type, out fields))
            {
                return fields;
            }

            // 基类的字段在前
            fields = new List<KeyValuePair<FieldInfo, AutoUIInjectAttribute>>();
            var chain = new List<Type>();
            // Walks from the runtime type up to, but excluding, object, and inserts each type at
            // the front so base classes come first. DeclaredOnly then lists each class's own
            // fields exactly once, which also includes private fields of base classes that a
            // single GetFields call on the derived type would not return.
            for (var t = type; null != t && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (var t in chain)
            {
                foreach (var field in t.GetFields(FieldFlags | BindingFlags.DeclaredOnly))
                {
                    var attribute = field.GetCustomAttribute<AutoUIInjectAttribute>(true);
                    if (null != attribute)
                    {
                        fields.Add(new KeyValuePair<FieldInfo, AutoUIInjectAttribute>(field, attribute));
                    }
                }
            }
            _injectFields.Add(type, fields);
            return fields;
        }

        private object GetSingle(Transform root, Type type, AutoUIInjectAttribute attribute, string fieldName,
            EventTriggerListener.PointerDelegate onClick)
        {
            // IsSelf resolves to the root itself. Otherwise an empty Path falls back to the
            // field's name, so a field named Count with no path looks up root.Find("Count").
            var path = attribute.IsSelf ? null : (string.IsNullOrEmpty(attribute.Path) ? fieldName : attribute.Path);
            var node = null == path ? root : root.Find(path);
            if (null == node)
            {
                LogManager.LogError("找不到界面节点", root.name, path);
                return null;
            }
            return GetOnNode(root, node, type, onClick);
        }

        private Array GetArray(Transform root, Type elementType, AutoUIInjectAttribute attribute, string fieldName,
            EventTriggerListener.PointerDelegate onClick)
        {
            // Arrays ignore IsSelf: the path comes from Path or the field name and must contain
            // the index placeholder. Without the placeholder, an empty array is returned after the
            // error is logged.
            var path = string.IsNullOrEmpty(attribute.Path) ? fieldName : attribute.Path;
            var values = new List<object>();
            if (path.IndexOf(AutoUIInjectAttribute.IndexPlaceholder) < 0)
            {
                LogManager.LogError("数组的路径需要?", root.name, path);
            }
            else
            {
                // 从Min开始最多Max个，遇到不存在的节点就结束
                for (var i = attribute.Min; i < attribute.Min + attribute.Max; ++i)
                {
                    // With Min 1 and Max 5, indices 1 to 5 are substituted in turn. If the node
                    // for 3 is missing, the loop stops there and the array holds only the elements
                    // for 1 and 2.
                    var node = root.Find(path.Replace(AutoUIInjectAttribute.IndexPlaceholder.ToString(), i.ToString()));
                    if (null == node)
                    {
                        break;
                    }
                    values.Add(GetOnNode(root, node, elementType, onClick));
                }
            }

            var array = Array.CreateInstance(elementType, values.Count);
            for (var i = 0; i < values.Count; ++i)
            {
                array.SetValue(values[i], i);
            }
            return array;
        }

        private object GetOnNode(Transform root, Transform node, Type type, EventTriggerListener.PointerDelegate onClick)
        {
            // Order matters here. AutoInjectUI and UIElementView are tested before the general
            // Component case, so nested views get injected rather than merely fetched or added.
            // Only the exact Transform type is returned directly; a RectTransform field goes
            // through GetComponent.
            if (type == typeof(GameObject))
            {
                return node.gameObject;
            }
            if (type == typeof(Transform))
            {
                return node;
            }
            if (typeof(AutoInjectUI).IsAssignableFrom(type))
            {
                return AutoInjectUI.TouchAutoInjectUI(node.gameObject, type);
            }
            if (typeof(UIElementView).IsAssignableFrom(type))
            {
                return CreateElementView(root, node, type, onClick);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                var component = node.GetComponent(type);
                if (null == component && !type.IsAbstract)
                {
                    // A missing component is added unless its type is abstract, in which case null
                    // is returned.
                    component = node.gameObject.AddComponent(type);
                }
                var listener = component as EventTriggerListener;
                if (null != listener && null != onClick)
                {
                    // This replaces whatever click delegate the listener had, so clicks are routed
                    // to the injected view's callback.
                    listener.OnClickDelegate = onClick;
                }
                return component;
            }

            LogManager.LogError("不支持自动注入的类型", type, node.name);
            return null;
        }

        private UIElementView CreateElementView(Transform root, Transform node, Type type,
            EventTriggerListener.PointerDelegate onClick)
        {
            // Constructs the element view through its (Transform, PointerDelegate) constructor,
            // whether public or not. A result that is not a UIElementView yields null.
            var elementView = Activator.CreateInstance(type, FieldFlags, null, new object[] { node, onClick }, null) as UIElementView;
            if (null == elementView)
            {
                return null;
            }
            // The element view's own fields are injected recursively, with the element view as the
            // target, before any scroll content is added.
            GetUIInject(elementView);
            TouchScrollContent(node, type);

            // 子界面的OnRegister要在节点显示后调用（会查找显示中的子组件）：界面还没显示时推迟到界面Start
            var ownerView = node.gameObject.activeInHierarchy ? null : root.GetComponentInParent<UIViewBase>(true);
            if (null != ownerView && !ownerView.IsStarted)
            {
                ownerView.AddRegisterBeforeStart(elementView.OnRegister);
            }
            else
            {
                elementView.OnRegister();
            }
            return elementView;
        }

        /// <summary>
        /// 空白占位预设没有滚动内容：按子界面类型在Viewport/Content上补上滚动内容组件和ScrollRect
        /// </summary>
        private static void TouchScrollContent(Transform node, Type elementViewType)
        {
            Type contentType = null;
            foreach (var pair in s_ScrollContentTypes)
            {
                // The first match wins, so an entry must come before any entry whose key is a base
                // class of its own key.
                if (pair.Key.IsAssignableFrom(elementViewType))
                {
                    contentType = pair.Value;
                    break;
                }
            }
            if (null == contentType)
            {
                return;
            }
            // Map content is searched by its own type and every other kind by UIScrollViewContent.
            // If any such component exists anywhere under the node, active or not, the prefab
            // already has content and nothing is added.
            var baseContentType = typeof(UIMapScrollViewContent) == contentType ? contentType : typeof(UIScrollViewContent);
            if (null != node.GetComponentInChildren(baseContentType, true))
            {
                return;
            }

            // Missing Viewport and Content children are created, with Content under Viewport. The
            // chosen content component then goes on Content, and the node's ScrollRect (added if
            // absent) is wired to both.
            var viewport = TouchChild(node, "Viewport");
            var content = TouchChild(viewport, "Content");
            content.gameObject.AddComponent(contentType);
            var scrollRect = node.GetComponent<ScrollRect>();
            if (null == scrollRect)
            {
                scrollRect = node.gameObject.AddComponent<ScrollRect>();
            }
            scrollRect.viewport = viewport as RectTransform;
            scrollRect.content = content as RectTransform;
        }

        private static Transform TouchChild(Transform parent, string childName)
        {
            var child = parent.Find(childName);
            if (null == child)
            {
                child = new GameObject(childName, typeof(RectTransform)).transform;
                // With worldPositionStays false, the new node keeps its local position, rotation
                // and scale as created instead of being adjusted to keep its world placement.
                child.SetParent(parent, false);
            }
            return child;
        }
    }
}
