/*
 * Named countdowns that advance only when the owner calls Tick with elapsed seconds. Each entry
 * counts whole seconds down, calls its delegate with the remaining count, and is removed after
 * reaching zero.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// 系统倒计时管理器：每过一秒用剩余秒数回调一次，到0为止
    /// </summary>
    public class CountDownTimeManager : Singleton<CountDownTimeManager>
    {
        private class TimeCalc
        {
            public int RemainSeconds;
            public float NextSecondTime;
            public Action<int> EverySecondDelegate;
        }

        private readonly Dictionary<string, TimeCalc> _timeCalcs = new Dictionary<string, TimeCalc>();

        public void AddEveryDelegateToTimeCalc(string key, float seconds, Action<int> everySecondDelegate)
        {
            // Reusing a key replaces the running countdown. Seconds round up, so 2.3 gives
            // callbacks with 2, 1 and 0. The first callback comes after one second of ticks. A
            // value of zero never calls back and is removed on the next Tick.
            _timeCalcs[key] = new TimeCalc
            {
                RemainSeconds = (int)Math.Ceiling(seconds),
                NextSecondTime = 1,
                EverySecondDelegate = everySecondDelegate
            };
        }

        public void RemoveFromTimeCalc(string key)
        {
            _timeCalcs.Remove(key);
        }

        public bool IsTimeCalcKeyExist(string key)
        {
            return _timeCalcs.ContainsKey(key);
        }

        public void Tick(float deltaTimeInSecond)
        {
            // Iterates a copy, so delegates can add or remove keys without breaking the
            // enumeration.
            foreach (var pair in new List<KeyValuePair<string, TimeCalc>>(_timeCalcs))
            {
                var timeCalc = pair.Value;
                timeCalc.NextSecondTime -= deltaTimeInSecond;
                // Catches up on long frames: a delta of 2.5 seconds fires two callbacks in one
                // Tick.
                while (timeCalc.NextSecondTime <= 0 && timeCalc.RemainSeconds > 0)
                {
                    timeCalc.NextSecondTime += 1;
                    --timeCalc.RemainSeconds;
                    // A throwing delegate is logged, so the other countdowns still tick.
                    try
                    {
                        timeCalc.EverySecondDelegate(timeCalc.RemainSeconds);
                    }
                    catch (Exception e)
                    {
                        LogManager.LogException(e);
                    }

                    TimeCalc current;
                    // If the callback removed or replaced its own key, the old entry stops firing.
                    if (!_timeCalcs.TryGetValue(pair.Key, out current) || current != timeCalc)
                    {
                        break;
                    }
                }

                TimeCalc stillThere;
                // Removes the key only while it still holds this entry, so a countdown re-added
                // from the callback survives.
                if (timeCalc.RemainSeconds <= 0 && _timeCalcs.TryGetValue(pair.Key, out stillThere) && stillThere == timeCalc)
                {
                    _timeCalcs.Remove(pair.Key);
                }
            }
        }
    }
}
