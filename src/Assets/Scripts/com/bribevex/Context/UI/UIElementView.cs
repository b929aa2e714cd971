/*
 * Base class for element views built on a Transform. The constructor stores the transform, its
 * RectTransform and a click delegate. All three have private setters, so they cannot change after
 * construction. OnRegister is an empty hook that subclasses override.
 */
using com.bribevex.SDK.UI;
using UnityEngine;
using DG.Tweening;
using System;

namespace com.bribevex.Context.UI
{
    [Serializable]
    public abstract class UIElementView : IUIElementView
    {
        public Transform Transform
        {
            private set;
            get;
        }

        public RectTransform RectTransform
        {
            private set;
            get;
        }

        public EventTriggerListener.PointerDelegate OnClickDelegate
        {
            private set;
            get;
        }

        protected UIElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
        {
            Transform = elementViewTransform;
            // GetComponent returns null when the element has no RectTransform, so RectTransform
            // can be null for non-UI transforms.
            RectTransform = elementViewTransform.GetComponent<RectTransform>();
            OnClickDelegate = onClickDelegate;
        }

        public virtual void OnRegister()
        {
        }
    }
}
