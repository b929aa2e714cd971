/*
 * Map variant of the scroll element view for content that scrolls on two axes. OnRegister finds a
 * UIMapScrollViewContent under the transform. InitUIWrapContent passes it the subclass's prefab
 * path, element count and callbacks, plus GetElementIndexFunc to map each data index to an element
 * index. Scroll position is read and set as a Vector2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    public class UIScrollMapElementView : UIElementView,IUIContentElementView
    {
        #region Implementation of IUIElement
        /// <summary>
        /// Public field that stays null until OnRegister has run.
        /// </summary>
        public UIMapScrollViewContent UIMapWrapContent = null;

        /// <summary>
        /// The class is not abstract, but the constructor is protected, so only subclasses can
        /// create instances.
        /// </summary>
        protected UIScrollMapElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {

        }
        public override void OnRegister()
        {
            UIMapWrapContent = Transform.gameObject.GetComponentInChildren<UIMapScrollViewContent>();
        }

        protected void InitUIWrapContent(Action setUpdateContentSize = null)
        {
            // GetElementIndexFunc goes in as a delegate. Its default returns 0 for every data
            // index, so subclasses override it to place elements.
            UIMapWrapContent.Init(GetElementPrefabResourcePath(), ElementCount(), OnInitializeElement, OnDestroyElement, setUpdateContentSize, GetElementIndexFunc);
        }

        protected void OnValueChangedAddListener(UnityEngine.Events.UnityAction<Vector2> onValueChanged)
        {
            // ScrollRect.onValueChanged reports the normalized scroll position as a Vector2. This
            // call must come after OnRegister.
            UIMapWrapContent.ScrollRect.onValueChanged.AddListener(onValueChanged);
        }


        #endregion

        #region Implementation of IUIContentElementView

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
            if (null == UIMapWrapContent)
            {
                yield break;
            }
            yield return UIMapWrapContent.WaitForSetUpdateRectElementAsync();
        }

        public virtual void OnDestroyElement(GameObject go, int dataIndex)
        {
        }

        public virtual int GetElementIndexFunc(int dataIndex)
        {
            return 0;
        }

        #endregion

        #region Implementation of IScrollBarController

        /// <summary>
        /// The value carries the horizontal and vertical position together in one Vector2.
        /// </summary>
        public void SetScrollbarValue(Vector2 value, float changeTime = 0)
        {
            UIMapWrapContent.SetScrollbarValue(value, changeTime);
        }

        public Vector2 GetScrollbarValue()
        {
            return UIMapWrapContent.GetScrollbarValue();
        }


        #endregion
    }
}
