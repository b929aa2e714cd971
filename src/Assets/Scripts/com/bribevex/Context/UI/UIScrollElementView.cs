/*
 * Base for element views that drive a scrolling list found under their transform. OnRegister
 * locates the UIScrollViewContent component. InitUIWrapContent then hands it the prefab path, the
 * element count and the create and destroy callbacks that subclasses override. The other public
 * members forward to that component, so they need OnRegister to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.SDK.UI;
using UnityEngine;
using DG.Tweening;

namespace com.bribevex.Context.UI
{
    [Serializable]
    public abstract class UIScrollElementView : UIElementView,IUIContentElementView
    {
        protected UIScrollViewContent UIWrapContent = null;

        protected UIScrollElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {

        }

        public override void OnRegister()
        {
            // GetComponentInChildren also searches this element's own object. It returns null if
            // no such component is found.
            UIWrapContent = Transform.gameObject.GetComponentInChildren<UIScrollViewContent>();
        }


        /// <summary>
        /// 方法调用需要在OnRegister方法之后
        /// </summary>
        /// <life>打开UI界面的时候调用一次</life>
        protected void InitUIWrapContent(Action setUpdateContentSize = null, bool isNeedDestroyWhenDespawn = false)
        {
            // ElementCount is read once here. When data is added later, AddUIWrapContent reports
            // the growth.
            UIWrapContent.Init(GetElementPrefabResourcePath(), ElementCount(), OnInitializeElement, OnDestroyElement, setUpdateContentSize, null, isNeedDestroyWhenDespawn, null, false);
        }

        /// <summary>
        /// 新增数据刷新
        /// </summary>
        protected void AddUIWrapContent(int addDataCount = 1)
        {
            ((UISmartScrollViewContent)UIWrapContent).AddElements(addDataCount);
        }

        public void Reset()
        {
            UIWrapContent.Reset();
        }

        #region Implementation of IUIContentElementView

        /// <summary>
        /// The defaults are an empty path and zero elements, so subclasses override these before
        /// calling InitUIWrapContent.
        /// </summary>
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
            // Before OnRegister the content is null, so the coroutine ends at once instead of
            // waiting.
            if (null == UIWrapContent)
            {
                yield break;
            }
            yield return UIWrapContent.WaitForSetUpdateRectElementAsync();
        }
        public virtual void OnDestroyElement(GameObject go, int elementIndex)
        {

        }
        /// <summary>
        /// 界面销毁调用一次
        /// </summary>
        public void DestroyAll()
        {
            UIWrapContent.OnDestroyAllElements();
        }

        /// <summary>
        /// 刷新修改而不会，新建对象
        /// </summary>
        public void RefreshAll()
        {
            UIWrapContent.RefreshAll();
        }

        public void Refresh(int dataIndex)
        {
            UIWrapContent.Refresh(dataIndex);
        }

        public UIContentElement GetByDataIndex(int dataIndex)
        {
            return UIWrapContent.GetByDataIndex(dataIndex);
        }
        #endregion

        #region Implementation of IScrollBarController
        /// <summary>
        /// Moves the list to the given scrollbar value over changeTime; the default changeTime is
        /// 0.
        /// </summary>
        public void SetScrollbarValue(float value, float changeTime = 0)
        {
            UIWrapContent.SetScrollbarValue(value, changeTime);
        }

        public float GetScrollbarValue()
        {
            return UIWrapContent.GetScrollbarValue();
        }

        #endregion
    }
}
