/*
 * Keeps exactly one tab of a toggle group selected. Init binds the children ToggleGroup/Toggle1,
 * Toggle2 and so on to zero-based indices. Select records the index, syncs every toggle's isOn and
 * notifies the caller. Value changes coming from the user are routed back through Select.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 页签菜单：ToggleGroup/Toggle1、Toggle2……同时只选中一个，选中时回调(页签, 序号)
    /// </summary>
    public class UIMenu : MonoBehaviour
    {
        private const string TogglePathFormat = "ToggleGroup/Toggle{0}";

        private readonly List<Toggle> _toggles = new List<Toggle>();
        private Action<GameObject, int> _onSelect;
        private bool _isSetting;

        public int SelectedIndex { get; private set; }

        public void Init(int count, Action<GameObject, int> onSelect, int defaultIndex = 0)
        {
            foreach (var toggle in _toggles)
            {
                // Clears the listeners added to the previous toggles, so a repeated Init does not
                // leave old callbacks firing.
                toggle.onValueChanged.RemoveAllListeners();
            }
            _toggles.Clear();
            _onSelect = onSelect;
            for (var i = 0; i < count; ++i)
            {
                // Node names are one-based, so index 0 maps to Toggle1. The loop stops at the
                // first missing node, so fewer toggles than count may be bound.
                var node = transform.Find(string.Format(TogglePathFormat, i + 1));
                if (null == node)
                {
                    break;
                }
                var toggle = GameObjectHelper.TouchComponent<Toggle>(node.gameObject);
                // A for-loop variable is shared by all iterations, so each listener captures its
                // own copy. Without it, every callback would see the final count.
                var index = i;
                toggle.onValueChanged.AddListener(isOn => OnToggleValueChanged(index, isOn));
                _toggles.Add(toggle);
            }
            // With no toggles, the clamp gives 0 and Select returns without notifying.
            Select(Mathf.Clamp(defaultIndex, 0, Math.Max(0, _toggles.Count - 1)));
        }

        public void Select(int index)
        {
            if (index < 0 || index >= _toggles.Count)
            {
                return;
            }
            SelectedIndex = index;
            RefreshToggles();
            if (null != _onSelect)
            {
                _onSelect(_toggles[index].gameObject, index);
            }
        }

        private void OnToggleValueChanged(int index, bool isOn)
        {
            if (_isSetting)
            {
                return;
            }
            if (isOn && index != SelectedIndex)
            {
                Select(index);
                return;
            }
            // 选中的页签不能取消
            RefreshToggles();
        }

        private void RefreshToggles()
        {
            // Setting isOn can fire onValueChanged. The flag makes OnToggleValueChanged ignore
            // those calls, and the finally block resets it even if a listener throws.
            _isSetting = true;
            try
            {
                for (var i = 0; i < _toggles.Count; ++i)
                {
                    _toggles[i].isOn = i == SelectedIndex;
                }
            }
            finally
            {
                _isSetting = false;
            }
        }
    }
}
