/*
 * Adds single or multiple selection on top of a scroll element view. Init picks the mode, seeds
 * any selections and wires OnSetElementToggle into the toggle content as its click callback. A
 * click then passes a range check and an optional veto before SetElementToggle updates either the
 * content's SingleSelectedIndex or the MultiSelected set and fires the change callback.
 * OnGetElementToggle answers from the same state.
 */
namespace com.bribevex.Context.UI
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    using com.bribevex.SDK.UI;
    using com.bribevex.SDK;


    [Serializable]
    public abstract class UIScrollToggleElementView : UIScrollElementView
    {
        /// <summary>
        /// Null in single mode. In multi mode, Init creates it, and it holds the selected data
        /// indexes.
        /// </summary>
        public HashSet<int> MultiSelected = null;
        private Action _onSelectedChanged = null;
        private Func<int, bool, bool> _surePreFunc = null;
        /// <summary>
        /// Caps the size of MultiSelected. At the default of 0, no item can be added in multi mode.
        /// </summary>
        private int _maxMultiToggleCount = 0;

        public int SingleSelectedIndex
        {
            get
            {
                return UIToggleWrapContent.SingleSelectedIndex;
            }
        }

        public UIToggleScrollViewContent UIToggleWrapContent
        {
            get
            {
                // The as cast yields null when the inherited content is not a
                // UIToggleScrollViewContent.
                return UIWrapContent as UIToggleScrollViewContent;
            }
        }

        protected UIScrollToggleElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        // surePreFunc表示是否确认Toggle，bool为是否Toggle，这里的bool是将要的状态
        // maxMultiToggleCount表示多选的时候最大可选项
        protected void Init(Action onSelectedChanged = null, bool isSingleToggle = true, int defaultSingleSelectedIndex = -1, 
            bool singleIsCanAllNoSelect = false, Func<int, bool, bool> surePreFunc = null, int maxMultiToggleCount = 0, List<int> dataIndexs = null, bool isNeedDestroyWhenDespawn = false)
        {
            _onSelectedChanged = onSelectedChanged;
            _maxMultiToggleCount = maxMultiToggleCount;
            _surePreFunc = surePreFunc;
            if (isSingleToggle)
            {
                MultiSelected = null;
            }
            else
            {
                // The set is seeded from dataIndexs, and repeated indexes collapse into one entry.
                MultiSelected = new HashSet<int>();
                if (null != dataIndexs)
                {
                    for (int i = 0; i < dataIndexs.Count; i++)
                    {
                        MultiSelected.Add(dataIndexs[i]);
                    }
                }
            }

            UIToggleWrapContent.Init(isSingleToggle, OnSetElementToggle, defaultSingleSelectedIndex, singleIsCanAllNoSelect);
            InitUIWrapContent(null, isNeedDestroyWhenDespawn);
            // The callback fires once after initialisation, so a listener sees the seeded
            // selection.
            if (null != _onSelectedChanged)
            {
                _onSelectedChanged();
            }
        }

        //点击一个Toggle
        protected void OnSetElementToggle(int dataIndex, bool isToggle)
        {
            // Valid indexes run from 0 to ElementCount()-1. Anything else is ignored before the
            // veto function is asked.
            if (dataIndex < 0 || dataIndex >= ElementCount())
            {
                return;
            }

            if (null != _surePreFunc)
            {
                if (!_surePreFunc(dataIndex, isToggle))
                {
                    return;
                }
            }

            SetElementToggle(dataIndex, isToggle);
        }

        //点击一个Toggle
        protected void SetElementToggle(int dataIndex, bool isToggle)
        {
            if (UIToggleWrapContent.IsSingleToggle)
            {
                // In single mode, isToggle true clears the selection, so it is honoured only when
                // an empty selection is allowed.
                if (isToggle && !UIToggleWrapContent.SingleIsCanAllNoSelect)
                {
                    return;
                }

                // For example, dataIndex 3 with isToggle false selects 3, while isToggle true sets
                // the index to -1.
                UIToggleWrapContent.SingleSelectedIndex = isToggle ? -1 : dataIndex;

                if (null != _onSelectedChanged)
                {
                    _onSelectedChanged();
                }

                // The callback has already run with the new index before the content is updated.
                // When the selection was cleared, -1 is passed through.
                UIToggleWrapContent.SetToggle(UIToggleWrapContent.SingleSelectedIndex, true);
            }
            else
            {
                // Multi mode ignores isToggle; membership in MultiSelected decides. For example,
                // with a maximum of 2 and the set {1,4}, clicking 7 is refused and clicking 4
                // removes it, leaving {1}.
                if (MultiSelected.Count >= _maxMultiToggleCount && !MultiSelected.Contains(dataIndex))
                {
                    // 不能再选了
                    return;
                }
                if (!MultiSelected.Contains(dataIndex))
                {
                    UIToggleWrapContent.SetToggle(dataIndex, true);
                    MultiSelected.Add(dataIndex);
                    if (null != _onSelectedChanged)
                    {
                        _onSelectedChanged();
                    }
                }
                else
                {
                    UIToggleWrapContent.SetToggle(dataIndex, false);
                    MultiSelected.Remove(dataIndex);
                    if (null != _onSelectedChanged)
                    {
                        _onSelectedChanged();
                    }
                }
            }
        }

        // 检查Toggle
        protected bool OnGetElementToggle(int dataIndex)
        {
            if (dataIndex < 0 || dataIndex >= ElementCount())
            {
                return false;
            }

            if (UIToggleWrapContent.IsSingleToggle)
            {
                // Single mode compares against the content's stored index, so -1 matches no valid
                // index.
                return dataIndex == UIToggleWrapContent.SingleSelectedIndex;
            }
            else
            {
                return MultiSelected.Contains(dataIndex);
            }
        }
    }
}
