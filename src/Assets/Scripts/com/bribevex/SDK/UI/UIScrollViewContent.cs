/*
 * Builds scrollable lists of UI elements. InitContent destroys any old elements and stores the
 * prefab path and callbacks. AddElements then instantiates the prefab once per data item under
 * this transform, tags each copy with a UIContentElement holding its owner, data index and element
 * index, and passes it to the init callback. A destroy callback runs for each element before it is
 * destroyed. The one-axis subclass maps a 0..1 value onto the parent ScrollRect, and the map
 * subclass tweens a 2D normalized position. The toggle subclass keeps single or multi selection
 * and pushes it onto each element's Toggle, while UIToggleContentElement reports clicks back
 * through OnElementClicked, which runs the selection callback and then re-syncs every toggle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 滚动内容的基类：按元素预设实例化每条数据的元素，挂上UIContentElement，交给回调初始化
    /// </summary>
    public abstract class UIScrollContentBase : MonoBehaviour
    {
        /// <summary>
        /// Empty until InitContent runs; while it is empty AddElements logs an error and spawns
        /// nothing.
        /// </summary>
        [NonSerialized] private string _elementPrefabPath;
        /// <summary>
        /// Next data index to hand out. It advances even when a spawn fails, so later indexes keep
        /// matching data positions, and it returns to zero only when all elements are destroyed.
        /// </summary>
        [NonSerialized] private int _elementCount;
        [NonSerialized] private Action<GameObject, int> _onInitializeElement;
        [NonSerialized] private Action<GameObject, int> _onDestroyElement;
        [NonSerialized] private Action _setUpdateContentSize;
        /// <summary>
        /// Maps a data index to the ElementIndex stored on each element; without it the two are
        /// equal.
        /// </summary>
        [NonSerialized] private Func<int, int> _getElementIndexFunc;
        /// <summary>
        /// True only while AddElements runs; WaitForSetUpdateRectElementAsync polls it.
        /// </summary>
        [NonSerialized] private bool _isInitializing;
        /// <summary>
        /// Spawned elements in spawn order. A failed spawn adds nothing, so a list position can
        /// differ from the data index.
        /// </summary>
        [NonSerialized] private readonly List<UIContentElement> _elements = new List<UIContentElement>();
        [NonSerialized] private ScrollRect _scrollRect;

        public ScrollRect ScrollRect
        {
            get
            {
                // Takes the nearest ScrollRect on this object or a parent, inactive ones included,
                // and caches it; a destroyed one compares null, so the lookup runs again.
                if (null == _scrollRect)
                {
                    _scrollRect = GetComponentInParent<ScrollRect>(true);
                }
                return _scrollRect;
            }
        }

        public int ElementCount
        {
            get { return _elementCount; }
        }

        /// <summary>
        /// 元素挂的组件类型
        /// </summary>
        protected virtual Type ElementComponentType
        {
            get { return typeof(UIContentElement); }
        }

        protected void InitContent(string elementPrefabPath, int elementCount, Action<GameObject, int> onInitializeElement,
            Action<GameObject, int> onDestroyElement, Action setUpdateContentSize, Func<int, int> getElementIndexFunc,
            bool isNeedDestroyWhenDespawn)
        {
            // Old elements are destroyed before the callbacks are replaced, so the previous
            // destroy callback still receives its own elements.
            OnDestroyAllElements();
            _elementPrefabPath = elementPrefabPath;
            _elementCount = 0;
            _onInitializeElement = onInitializeElement;
            _onDestroyElement = onDestroyElement;
            _setUpdateContentSize = setUpdateContentSize;
            _getElementIndexFunc = getElementIndexFunc;
            AddElements(elementCount);
        }

        /// <summary>
        /// 数据增加了：实例化新增的元素
        /// </summary>
        public void AddElements(int addDataCount = 1)
        {
            if (string.IsNullOrEmpty(_elementPrefabPath))
            {
                LogManager.LogError("滚动内容没有元素预设", name);
                return;
            }
            _isInitializing = true;
            try
            {
                // With 3 elements already, AddElements(2) spawns data indexes 3 and 4 and leaves
                // the count at 5; the size callback then runs once for the whole batch.
                for (var i = 0; i < addDataCount; ++i)
                {
                    SpawnElement(_elementCount++);
                }
                if (null != _setUpdateContentSize)
                {
                    _setUpdateContentSize();
                }
            }
            finally
            {
                // Cleared in finally so an exception from a callback can't leave a waiting
                // coroutine looping forever.
                _isInitializing = false;
            }
        }

        private void SpawnElement(int dataIndex)
        {
            var loader = RInstancePrefabLoader.Load(_elementPrefabPath, true, transform);
            var go = null == loader ? null : loader.InstanceAsset;
            if (null == go)
            {
                LogManager.LogError("无法实例化元素", _elementPrefabPath);
                return;
            }
            // Appending the data index, e.g. "_4", gives each instance a distinct name.
            go.name = go.name + "_" + dataIndex;
            GameObjectHelper.SetActiveSilent(go, true);
            // A component of the wanted type, or one derived from it, already on the prefab is
            // reused; otherwise one is added, so subclasses get their own element type.
            var element = go.GetComponent(ElementComponentType) as UIContentElement;
            if (null == element)
            {
                element = go.AddComponent(ElementComponentType) as UIContentElement;
            }
            // These are set before InitializeElement so the init callback and the toggle subclass
            // can read DataIndex.
            element.Content = this;
            element.DataIndex = dataIndex;
            element.ElementIndex = null == _getElementIndexFunc ? dataIndex : _getElementIndexFunc(dataIndex);
            _elements.Add(element);
            InitializeElement(element);
        }

        /// <summary>
        /// Subclasses add state after the caller's callback here; RefreshAll and Refresh run it
        /// again on existing elements without spawning.
        /// </summary>
        protected virtual void InitializeElement(UIContentElement element)
        {
            if (null != _onInitializeElement)
            {
                _onInitializeElement(element.gameObject, element.DataIndex);
            }
        }

        /// <summary>
        /// 等待元素都初始化完
        /// </summary>
        public IEnumerator WaitForSetUpdateRectElementAsync()
        {
            // Yields one frame at a time while AddElements is running and ends at once otherwise.
            while (_isInitializing)
            {
                yield return null;
            }
        }

        /// <summary>
        /// 销毁所有元素（每个先回调OnDestroyElement）
        /// </summary>
        public void OnDestroyAllElements()
        {
            // Copying and clearing first means a destroy callback that calls GetByDataIndex or
            // Refresh finds no half-destroyed elements, and list changes made during the loop
            // can't break the iteration.
            var elements = _elements.ToArray();
            _elements.Clear();
            foreach (var element in elements)
            {
                // Elements already destroyed elsewhere compare null and are skipped without a
                // callback.
                if (null == element)
                {
                    continue;
                }
                if (null != _onDestroyElement)
                {
                    _onDestroyElement(element.gameObject, element.DataIndex);
                }
                GameObjectHelper.DestroyImmediate(element.gameObject);
            }
            _elementCount = 0;
        }

        /// <summary>
        /// 重置：清空元素
        /// </summary>
        public virtual void Reset()
        {
            OnDestroyAllElements();
        }

        /// <summary>
        /// 不新建元素，全部重新初始化
        /// </summary>
        public void RefreshAll()
        {
            // Iterates a copy so a callback that adds elements doesn't break the loop.
            foreach (var element in _elements.ToArray())
            {
                if (null != element)
                {
                    InitializeElement(element);
                }
            }
        }

        public void Refresh(int dataIndex)
        {
            var element = GetByDataIndex(dataIndex);
            if (null != element)
            {
                InitializeElement(element);
            }
        }

        public UIContentElement GetByDataIndex(int dataIndex)
        {
            // Linear scan returning the first match, or null when no element has that index, as
            // after a failed spawn.
            foreach (var element in _elements)
            {
                if (null != element && element.DataIndex == dataIndex)
                {
                    return element;
                }
            }
            return null;
        }

        protected IEnumerable<UIContentElement> Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// 在changeTime秒内把数值从from变到to
        /// </summary>
        protected static void ChangeValue(Action<float> setter, float from, float to, float changeTime)
        {
            TweenBase.DoValueActing(setter, from, to, changeTime, Ease.Linear);
        }
    }

    /// <summary>
    /// 一维滚动内容：滚动条的值在0到1之间
    /// </summary>
    public class UIScrollViewContent : UIScrollContentBase
    {
        [NonSerialized] private float _scrollbarValue;

        public void Init(string elementPrefabPath, int elementCount, Action<GameObject, int> onInitializeElement,
            Action<GameObject, int> onDestroyElement, Action setUpdateContentSize = null, Func<int, int> getElementIndexFunc = null,
            bool isNeedDestroyWhenDespawn = false, Action onInitFinished = null, bool isReinit = false)
        {
            // Spawning is synchronous, so onInitFinished runs after every element has been
            // initialized.
            InitContent(elementPrefabPath, elementCount, onInitializeElement, onDestroyElement, setUpdateContentSize,
                getElementIndexFunc, isNeedDestroyWhenDespawn);
            if (null != onInitFinished)
            {
                onInitFinished();
            }
        }

        public override void Reset()
        {
            base.Reset();
            _scrollbarValue = 0;
        }

        /// <summary>
        /// 设置滚动条的值（0到1），changeTime大于0时渐变过去
        /// </summary>
        public void SetScrollbarValue(float value, float changeTime = 0)
        {
            // Clamped first, so 1.4 becomes 1. The tween starts from the last applied value, so a
            // call made mid-tween continues from where the previous one had got to.
            value = Mathf.Clamp01(value);
            ChangeValue(ApplyScrollbarValue, _scrollbarValue, value, changeTime);
        }

        public float GetScrollbarValue()
        {
            return _scrollbarValue;
        }

        private void ApplyScrollbarValue(float value)
        {
            // Stored before the ScrollRect check so GetScrollbarValue reports it even when no
            // ScrollRect is found.
            _scrollbarValue = value;
            var scrollRect = ScrollRect;
            if (null == scrollRect)
            {
                return;
            }
            // Only a purely horizontal ScrollRect uses the horizontal axis. A vertical one, even
            // if also horizontal, gets 1 - value, so 0 means the top: 0.25 gives a vertical
            // position of 0.75.
            if (scrollRect.horizontal && !scrollRect.vertical)
            {
                scrollRect.horizontalNormalizedPosition = value;
            }
            else if (scrollRect.vertical)
            {
                scrollRect.verticalNormalizedPosition = 1 - value;
            }
        }
    }

    /// <summary>
    /// 可以追加数据的滚动内容
    /// </summary>
    public class UISmartScrollViewContent : UIScrollViewContent
    {
    }

    /// <summary>
    /// 元素对应不同数据的滚动内容（对应关系由GetElementIndexFunc给出）
    /// </summary>
    public class UIMultiSmartScrollViewContent : UISmartScrollViewContent
    {
    }

    /// <summary>
    /// 元素可选中的滚动内容：单选或多选
    /// </summary>
    public class UIToggleScrollViewContent : UISmartScrollViewContent
    {
        /// <summary>
        /// Receives the data index and whether it was selected before the click. OnElementClicked
        /// changes no selection itself, so a click sticks only if this callback calls SetToggle or
        /// sets SingleSelectedIndex.
        /// </summary>
        [NonSerialized] private Action<int, bool> _onSetElementToggle;
        /// <summary>
        /// Selected data indexes in multi mode; single mode ignores this set and uses
        /// SingleSelectedIndex instead.
        /// </summary>
        [NonSerialized] private readonly HashSet<int> _multiToggled = new HashSet<int>();

        public bool IsSingleToggle { get; private set; }

        public bool SingleIsCanAllNoSelect { get; private set; }

        public int SingleSelectedIndex { get; set; }

        protected override Type ElementComponentType
        {
            get { return typeof(UIToggleContentElement); }
        }

        /// <summary>
        /// onSetElementToggle(数据序号, 点击前是否选中)
        /// </summary>
        public void Init(bool isSingleToggle, Action<int, bool> onSetElementToggle, int defaultSingleSelectedIndex = -1,
            bool singleIsCanAllNoSelect = false)
        {
            // Existing elements are not updated here, so calling this before the content Init lets
            // spawned elements start with the right state; the default of -1 selects nothing,
            // since data indexes start at 0.
            IsSingleToggle = isSingleToggle;
            _onSetElementToggle = onSetElementToggle;
            SingleSelectedIndex = defaultSingleSelectedIndex;
            SingleIsCanAllNoSelect = singleIsCanAllNoSelect;
            _multiToggled.Clear();
        }

        public bool IsToggled(int dataIndex)
        {
            return IsSingleToggle ? dataIndex == SingleSelectedIndex : _multiToggled.Contains(dataIndex);
        }

        /// <summary>
        /// 设置一个元素的选中状态（单选时只看SingleSelectedIndex）
        /// </summary>
        public void SetToggle(int dataIndex, bool isToggle)
        {
            // In single mode the arguments change nothing, and the call only re-applies
            // SingleSelectedIndex to every toggle.
            if (!IsSingleToggle)
            {
                if (isToggle)
                {
                    _multiToggled.Add(dataIndex);
                }
                else
                {
                    _multiToggled.Remove(dataIndex);
                }
            }
            RefreshToggles();
        }

        /// <summary>
        /// 玩家点了一个元素
        /// </summary>
        public void OnElementClicked(int dataIndex)
        {
            if (null != _onSetElementToggle)
            {
                // In single mode with SingleSelectedIndex 2, clicking element 5 calls the callback
                // with (5, false). If the callback sets SingleSelectedIndex to 5, RefreshToggles
                // turns 5 on and 2 off; otherwise 5 is switched back off.
                _onSetElementToggle(dataIndex, IsToggled(dataIndex));
            }
            RefreshToggles();
        }

        protected override void InitializeElement(UIContentElement element)
        {
            base.InitializeElement(element);
            var toggleElement = element as UIToggleContentElement;
            if (null != toggleElement)
            {
                toggleElement.SetIsOn(IsToggled(element.DataIndex));
            }
        }

        private void RefreshToggles()
        {
            foreach (var element in Elements)
            {
                var toggleElement = element as UIToggleContentElement;
                if (null != toggleElement)
                {
                    toggleElement.SetIsOn(IsToggled(element.DataIndex));
                }
            }
        }
    }

    /// <summary>
    /// 二维滚动内容（地图）：滚动条的值是两个方向的0到1
    /// </summary>
    public class UIMapScrollViewContent : UIScrollContentBase
    {
        /// <summary>
        /// Last applied normalized position, x horizontal and y vertical; unlike the one-axis
        /// content, y is passed on without inverting.
        /// </summary>
        [NonSerialized] private Vector2 _scrollbarValue;

        public void Init(string elementPrefabPath, int elementCount, Action<GameObject, int> onInitializeElement,
            Action<GameObject, int> onDestroyElement, Action setUpdateContentSize = null, Func<int, int> getElementIndexFunc = null)
        {
            InitContent(elementPrefabPath, elementCount, onInitializeElement, onDestroyElement, setUpdateContentSize,
                getElementIndexFunc, false);
        }

        public void SetScrollbarValue(Vector2 value, float changeTime = 0)
        {
            var from = _scrollbarValue;
            var to = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
            // Tweens a fraction from 0 to 1 and lerps between the start captured at the call and
            // the clamped target: from (0,0) to (1,0.5), a fraction of 0.5 gives (0.5,0.25).
            ChangeValue(t =>
            {
                _scrollbarValue = Vector2.LerpUnclamped(from, to, t);
                if (null != ScrollRect)
                {
                    ScrollRect.normalizedPosition = _scrollbarValue;
                }
            }, 0, 1, changeTime);
        }

        public Vector2 GetScrollbarValue()
        {
            return _scrollbarValue;
        }
    }

    /// <summary>
    /// 滚动内容里的一个元素
    /// </summary>
    public class UIContentElement : MonoBehaviour
    {
        [NonSerialized] public UIScrollContentBase Content;

        /// <summary>
        /// Position of the element's data item, assigned at spawn.
        /// </summary>
        [NonSerialized] public int DataIndex;

        /// <summary>
        /// Result of getElementIndexFunc, or equal to DataIndex when none was given.
        /// </summary>
        [NonSerialized] public int ElementIndex;
    }

    /// <summary>
    /// 可选中的元素：点击它的Toggle时通知滚动内容
    /// </summary>
    public class UIToggleContentElement : UIContentElement
    {
        [NonSerialized] private Toggle _toggle;
        [NonSerialized] private bool _isSetting;

        public Toggle Toggle
        {
            get
            {
                if (null == _toggle)
                {
                    // Searched among children, inactive ones included, or added to this object.
                    // The listener is registered only when a toggle is newly found, so it isn't
                    // added twice.
                    _toggle = GetComponentInChildren<Toggle>(true);
                    if (null == _toggle)
                    {
                        _toggle = gameObject.AddComponent<Toggle>();
                    }
                    _toggle.onValueChanged.AddListener(OnToggleValueChanged);
                }
                return _toggle;
            }
        }

        /// <summary>
        /// 由滚动内容设置选中状态（不当作点击）
        /// </summary>
        public void SetIsOn(bool isOn)
        {
            // While set, OnToggleValueChanged ignores the change event this assignment raises.
            _isSetting = true;
            try
            {
                Toggle.isOn = isOn;
            }
            finally
            {
                _isSetting = false;
            }
        }

        private void OnToggleValueChanged(bool isOn)
        {
            var content = Content as UIToggleScrollViewContent;
            // 与滚动内容记录的状态一致的变化是代码设置的，不是点击
            if (_isSetting || null == content || isOn == content.IsToggled(DataIndex))
            {
                return;
            }
            content.OnElementClicked(DataIndex);
        }
    }
}
