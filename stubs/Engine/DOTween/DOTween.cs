// Stand-in for DOTween's entry points (DOTween, Ease, LoopType, TweenCallback): tweens driven by the engine's frame loop.

using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// This stub has four ease curves. DOTween's own Ease enum has many more and begins with Unset,
    /// so these numeric values differ from DOTween's.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InBack,
        OutBack
    }

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public static class DOTween
    {
        private static readonly List<Tween> Active = new List<Tween>();
        private static bool _hooked;

        /// <summary>An empty sequence, playing from the next frame on.</summary>
        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        /// <summary>Moves a float from the getter's value (read when the tween starts) to endValue.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            var tweener = new Tweener(null, duration,
                () => from = getter(),
                t => setter(from + (endValue - from) * t));
            Add(tweener);
            return tweener;
        }

        internal static void Add(Tween tween)
        {
            if (!_hooked)
            {
                _hooked = true;
                EngineLoop.Updating += Tick;
                EngineLoop.Resetting += Clear;
            }
            Active.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            Active.Remove(tween);
        }

        private static void Tick(float deltaTime)
        {
            // Tweens created while ticking start on the next tick.
            var running = Active.ToArray();
            foreach (var tween in running)
            {
                if (tween.isActive && tween.sequenceParent == null)
                {
                    try
                    {
                        tween.Update(deltaTime);
                    }
                    catch (Exception e)
                    {
                        // A tween whose values cannot be read or written stops; the others go on.
                        Debug.LogException(e);
                        tween.isActive = false;
                    }
                }
            }
            Active.RemoveAll(t => !t.isActive || t.sequenceParent != null);
        }

        private static void Clear()
        {
            foreach (var tween in Active)
            {
                tween.isActive = false;
            }
            Active.Clear();
            EngineLoop.Updating -= Tick;
            EngineLoop.Resetting -= Clear;
            _hooked = false;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InBack:
                    return t * t * ((back + 1f) * t - back);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((back + 1f) * t + back) + 1f;
                default:
                    return t;
            }
        }

        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
