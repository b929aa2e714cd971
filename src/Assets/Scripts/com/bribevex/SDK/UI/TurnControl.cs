/*
 * Spins the object about its local z axis to a target slot and reports that slot when it stops.
 * Turn fixes the start and end angles, and Update eases the z angle between them every frame. On
 * the last frame, Update clears Spinning and calls the callback that SetOnStop stored. The two
 * subclasses differ only in where the slot count comes from.
 */
using System;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 转盘指针：在给定时间里转若干圈后减速，停在目标格子上，再回调格子序号
    /// </summary>
    public abstract class TurnControlBase : MonoBehaviour
    {
        private const int MinCircleCount = 3;

        [NonSerialized] private Action<int> _onStop;
        [NonSerialized] private int _targetIndex;
        [NonSerialized] private float _time;
        [NonSerialized] private float _elapsed;
        [NonSerialized] private float _fromAngle;
        [NonSerialized] private float _toAngle;

        public bool Spinning { get; private set; }

        protected void SetOnStop(Action<int> onStop)
        {
            _onStop = onStop;
        }

        /// <summary>
        /// 转time秒，停在count格中的第index格（第0格在正上方，顺时针排列）
        /// </summary>
        protected void Turn(float time, int index, int count)
        {
            if (count <= 0)
            {
                return;
            }
            _targetIndex = index;
            // The 0.1 second floor keeps the division in Update away from zero.
            _time = Math.Max(0.1f, time);
            _elapsed = 0;
            _fromAngle = transform.localEulerAngles.z % 360;
            // The end angle is absolute, so the slot reached does not depend on the start angle.
            // With time 2.5, index 2 and count 8, circles = max(3, 3) = 3, and the end angle is -2
            // * 45 - 3 * 360 = -1170 degrees.
            var circles = Math.Max(MinCircleCount, (int)Math.Ceiling(_time));
            _toAngle = -(index % count) * 360f / count - circles * 360f;
            Spinning = true;
        }

        private void Update()
        {
            if (!Spinning)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            var t = Mathf.Clamp01(_elapsed / _time);
            // 先快后慢
            var eased = 1 - (1 - t) * (1 - t) * (1 - t);
            var angles = transform.localEulerAngles;
            angles.z = Mathf.LerpUnclamped(_fromAngle, _toAngle, eased);
            transform.localEulerAngles = angles;
            if (t < 1)
            {
                return;
            }
            Spinning = false;
            if (null != _onStop)
            {
                _onStop(_targetIndex);
            }
        }
    }

    /// <summary>
    /// 大转盘的指针
    /// </summary>
    public class ZhuanPanControl : TurnControlBase
    {
        public void Init(Action<int> onStop)
        {
            SetOnStop(onStop);
        }

        /// <summary>
        /// 转time秒，停在count格中的第index格
        /// </summary>
        public void StartTurn(int time, int index, int count)
        {
            Turn(time, index, count);
        }
    }

    /// <summary>
    /// 抽奖转盘的指针
    /// </summary>
    public class LotteryControl : TurnControlBase
    {
        private int _count;

        public void Init(int count, Action<int> onStop)
        {
            _count = count;
            SetOnStop(onStop);
        }

        /// <summary>
        /// 转time秒，停在第index格
        /// </summary>
        public void StartTurn(int time, int index)
        {
            // Before Init the count is 0, so Turn returns without spinning.
            Turn(time, index, _count);
        }
    }
}
