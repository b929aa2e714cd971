/*
 * A count picker built on AutoInjectUI. OnRegister binds the two injected listeners to step the
 * count down or up, and SetCount clamps the value, redraws the text and notifies the caller.
 */
using System;
using com.bribevex.Common;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 数量选择：减少、增加按钮在1到最大数量之间改变当前数量
    /// </summary>
    public class UICountSelector : AutoInjectUI
    {
        [AutoUIInject("DecreaseSmall")]
        public EventTriggerListener DecreaseSmall;

        [AutoUIInject("IncreaseSmall")]
        public EventTriggerListener IncreaseSmall;

        [AutoUIInject("Count")]
        public Text CountText;

        private int _maxCount;
        private Action _onCountChanged;

        public int CurrentCount { get; private set; }

        protected override void OnRegister()
        {
            // This must run first, because it creates the dictionary these Add calls fill.
            base.OnRegister();
            ViewEventTriggerActions.Add(DecreaseSmall, () => SetCount(CurrentCount - 1));
            ViewEventTriggerActions.Add(IncreaseSmall, () => SetCount(CurrentCount + 1));
        }

        /// <summary>
        /// 设置最大数量与当前数量，数量改变时（以及现在）回调onCountChanged
        /// </summary>
        public void Init(int maxCount, int currentCount, Action onCountChanged)
        {
            _maxCount = Math.Max(1, maxCount);
            _onCountChanged = onCountChanged;
            // Zero is outside the clamped range 1..max, so the next SetCount always counts as a
            // change. For example, Init(5, 0, cb) clamps 0 to 1, shows 1/5 and calls cb.
            CurrentCount = 0;
            SetCount(currentCount);
        }

        private void SetCount(int count)
        {
            count = Math.Max(1, Math.Min(_maxCount, count));
            // At a bound, another press clamps to the same value and stops here without notifying.
            if (count == CurrentCount)
            {
                return;
            }
            CurrentCount = count;
            if (null != CountText)
            {
                CountText.text = CurrentCount + "/" + _maxCount;
            }
            if (null != _onCountChanged)
            {
                _onCountChanged();
            }
        }
    }
}
