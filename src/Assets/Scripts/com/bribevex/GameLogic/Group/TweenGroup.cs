/*
 * A component that drives every TweenBase under its object, inactive ones included, as one group:
 * play forward or reversed, stop, and report the longest total time. The tween array is fetched on
 * first use and cached, so tweens added later are not picked up. UiActorGroupType tags the group;
 * nothing here reads it.
 */
using System;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.GameLogic.Group
{
    /// <summary>
    /// 界面灵动效果的分组
    /// </summary>
    public enum UIActorGroupType
    {
        Default = 0,
        Show = 1,
        Hide = 2,
    }

    /// <summary>
    /// 一组补间：同时播放节点下的所有补间
    /// </summary>
    public class TweenGroup : MonoBehaviour
    {
        public UIActorGroupType UiActorGroupType = UIActorGroupType.Default;

        [NonSerialized] private TweenBase[] _tweens;

        private TweenBase[] Tweens
        {
            // NonSerialized keeps the cache out of serialization, so each instance builds it on
            // first access.
            get { return _tweens ?? (_tweens = GetComponentsInChildren<TweenBase>(true)); }
        }

        /// <summary>
        /// 最长的补间时间
        /// </summary>
        public float TimeInSeconds
        {
            get
            {
                // An empty group reports 0; tweens of 0.3 and 0.5 seconds report 0.5.
                var time = 0f;
                foreach (var tween in Tweens)
                {
                    time = Math.Max(time, tween.TotalTime);
                }
                return time;
            }
        }

        public void Play(bool isReverse)
        {
            foreach (var tween in Tweens)
            {
                if (isReverse)
                {
                    tween.PerformReverseActing();
                }
                else
                {
                    tween.PerformActing();
                }
            }
        }

        public void StopPlay()
        {
            foreach (var tween in Tweens)
            {
                tween.KillActing();
            }
        }
    }
}
