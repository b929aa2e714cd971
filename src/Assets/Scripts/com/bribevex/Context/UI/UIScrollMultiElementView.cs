/*
 * Wraps a UIMultiSmartScrollViewContent found under the element's transform. Subclasses supply the
 * prefab path, the element count and the per-element callbacks by overriding the virtual members,
 * and InitUIWrapContent hands these to the content's Init. The remaining methods forward
 * scrolling, refresh and lookup calls to the content. OnRegister must run first, because most
 * members use the content without a null check.
 */
namespace com.bribevex.Context.UI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    using com.bribevex.SDK.UI;
    using com.bribevex.SDK;

    public class UIScrollMultiElementView : UIElementView, IUIContentElementView
    {
        // 不会改变
        public UIMultiSmartScrollViewContent UiMultiWrapContent = null;

        protected UIScrollMultiElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        public override void OnRegister()
        {
           // The true argument includes inactive children in the search, so the content is found
           // even when its object is disabled.
           UiMultiWrapContent = Transform.gameObject.GetComponentInChildren<UIMultiSmartScrollViewContent>(true);
        }

        // 初始化UIMultiSmartScrollViewContent
        protected void InitUIWrapContent(Action setUpdateContentSize = null, bool isReinit = false)
        {
            // Passes the overridable members as callbacks. With no overrides, the content gets an
            // empty path and a count of 0.
            UiMultiWrapContent.Init(GetElementPrefabResourcePath(), ElementCount(), OnInitializeElement, OnDestroyElement, setUpdateContentSize, GetElementIndexFunc,
                false, null, isReinit);
        }

        protected void AddUIWrapContent(int addDataCount = 1)
        {
            // Defaults to one element and does not call Init again.
            UiMultiWrapContent.AddElements(addDataCount);
        }

        // 重置UIMultiSmartScrollViewContent
        public void Reset()
        {
            UiMultiWrapContent.Reset();
        }

        public virtual string GetElementPrefabResourcePath()
        {
            return string.Empty;
        }

        public virtual int ElementCount()
        {
            return 0;
        }

        public virtual void OnInitializeElement(GameObject go, int dataIndex)
        {

        }

        public IEnumerator WaitForFinishInitializeElementAsync()
        {
            // This is the only member that tolerates a missing content. In that case the coroutine
            // ends at once.
            if (null == UiMultiWrapContent)
            {
                yield break;
            }

            // Yielding the nested enumerator makes a Unity coroutine wait until the content's own
            // coroutine finishes.
            yield return UiMultiWrapContent.WaitForSetUpdateRectElementAsync();
        }

        public virtual void OnDestroyElement(GameObject go, int dataIndex)
        {

        }

        //获取Element和真实数据的映射关系，如果一对一则ic.dataIndex即可
        public virtual int GetElementIndexFunc(int dataIndex)
        {
            // The default maps every data index to element 0. For example, dataIndex 5 yields 0.
            return 0;
        }

        // 直接刷新全部
        public void RefreshAll()
        {
            UiMultiWrapContent.RefreshAll();
        }

        // 刷新数据
        public void Refresh(int dataIndex)
        {
            UiMultiWrapContent.Refresh(dataIndex);
        }

        // 根据数据索引获得UIContentElement
        public UIContentElement GetByDataIndex(int dataIndex)
        {
            return UiMultiWrapContent.GetByDataIndex(dataIndex);
        }

        // 设置scrollbar的值，传入0到1之间的浮点数
        public void SetScrollbarValue(float value, float changeTime = 0f)
        {
            UiMultiWrapContent.SetScrollbarValue(value, changeTime);
        }

        public float GetScrollbarValue()
        {
            return UiMultiWrapContent.GetScrollbarValue();
        }
    }
}
