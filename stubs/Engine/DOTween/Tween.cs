// Stand-in for DOTween's Tween, Tweener and Sequence: timelines that move values over frames and fire their callbacks.

using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal bool isActive = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal Sequence sequenceParent;
        internal TweenCallback onComplete;

        // Times within this much of a boundary count as on it (frame deltas add up with rounding errors).
        private const float Epsilon = 1e-5f;

        // Root tweens: time since the tween began to play, delay included.
        private double _elapsed;
        // The loop rendered last, -1 before the first render.
        private int _renderedLoop = -1;
        // Nested tweens: the last position rendered (delay excluded), -1 before the first.
        private float _lastNestedPosition = -1f;

        internal Tween(Ease ease)
        {
            this.ease = ease;
        }

        /// <summary>Length of one loop.</summary>
        internal abstract float Duration { get; }

        /// <summary>Delay plus every loop; infinite loops count once (only a nested tween asks).</summary>
        internal float FullLength
        {
            get { return delay + Duration * Math.Max(loops, 1); }
        }

        internal abstract bool HasStarted { get; }

        /// <summary>False when a target object of this tween (or of a nested one) was destroyed.</summary>
        internal abstract bool TargetsAlive();

        /// <summary>Renders at <paramref name="time"/> within one loop (0..Duration), played backwards or not.</summary>
        internal abstract void RenderLoopTime(float time, bool backwards);

        internal void Update(float deltaTime)
        {
            if (!isActive || !isPlaying || isComplete)
            {
                return;
            }
            _elapsed += deltaTime;
            var position = (float)(_elapsed - delay);
            if (position < -Epsilon)
            {
                return;
            }
            var done = loops >= 0 && position >= Duration * loops - Epsilon;
            if (!Render(done ? Duration * loops : Math.Max(position, 0f)))
            {
                return;
            }
            if (done)
            {
                Finish();
            }
        }

        /// <summary>Renders at a position past the delay, over all loops; kills the tween quietly if a target died.</summary>
        internal bool Render(float position)
        {
            if (!TargetsAlive())
            {
                isActive = false;
                DOTween.Remove(this);
                return false;
            }
            var duration = Duration;
            if (duration <= 0f)
            {
                RenderLoopTime(0f, false);
                return true;
            }
            var count = sequenceParent != null ? Math.Max(loops, 1) : loops;
            var loop = (int)Math.Floor(position / duration + Epsilon / duration);
            var time = Math.Max(position - loop * duration, 0f);
            if (count >= 0 && loop >= count)
            {
                loop = count - 1;
                time = duration;
            }
            if (_renderedLoop >= 0 && loop > _renderedLoop)
            {
                // Finish the loop that was left, so its end and its callbacks are seen.
                var leftBackwards = IsBackwards(_renderedLoop);
                RenderLoopTime(leftBackwards ? 0f : duration, leftBackwards);
            }
            _renderedLoop = loop;
            var backwards = IsBackwards(loop);
            RenderLoopTime(backwards ? duration - time : time, backwards);
            return true;
        }

        private bool IsBackwards(int loop)
        {
            return loopType == LoopType.Yoyo && loop % 2 == 1;
        }

        /// <summary>Renders a nested tween at <paramref name="elapsed"/> since its start in the parent, delay included.</summary>
        internal void RenderNested(float elapsed, bool backwards)
        {
            if (!isActive)
            {
                return;
            }
            var reached = elapsed - delay >= -Epsilon;
            if (!reached && !HasStarted)
            {
                return;
            }
            var full = Duration * Math.Max(loops, 1);
            var position = Math.Min(Math.Max(elapsed - delay, 0f), full);
            if (position >= full - Epsilon)
            {
                position = full;
            }
            var completes = !backwards && position >= full && _lastNestedPosition < full;
            Render(position);
            _lastNestedPosition = position;
            if (reached)
            {
            }
            if (completes)
            {
                DOTween.Invoke(onComplete);
            }
        }

        internal void Finish()
        {
            isComplete = true;
            isPlaying = false;
            DOTween.Invoke(onComplete);
            if (isActive)
            {
                isActive = false;
                DOTween.Remove(this);
            }
        }

        internal void GotoEnd()
        {
            if (!isActive || isComplete || loops < 0 || sequenceParent != null)
            {
                return;
            }
            _elapsed = delay + Duration * loops;
            if (!Render(Duration * loops))
            {
                return;
            }
            Finish();
        }

        internal void RestartFromStart()
        {
            if (!isActive || sequenceParent != null)
            {
                return;
            }
            _elapsed = 0d;
            isComplete = false;
            isPlaying = true;
            Rewind();
        }

        internal virtual void Rewind()
        {
            _renderedLoop = -1;
            if (HasStarted)
            {
                Render(0f);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly UnityEngine.Object _target;
        private readonly float _duration;
        private readonly Action _capture;
        private readonly Action<float> _apply;
        private bool _started;

        /// <summary>
        /// A tween of one value: <paramref name="capture"/> reads the start value when the tween starts,
        /// <paramref name="apply"/> writes the value at an eased fraction (0 = start, 1 = end, beyond for overshoots).
        /// </summary>
        internal Tweener(UnityEngine.Object target, float duration, Action capture, Action<float> apply)
            : base(Ease.OutQuad)
        {
            _target = target;
            _duration = Math.Max(duration, 0f);
            _capture = capture;
            _apply = apply;
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        internal override bool HasStarted
        {
            get { return _started; }
        }

        internal override bool TargetsAlive()
        {
            return ReferenceEquals(_target, null) || _target != null;
        }

        internal override void RenderLoopTime(float time, bool backwards)
        {
            if (!_started)
            {
                _started = true;
                _capture();
            }
            var fraction = _duration > 0f ? time / _duration : 1f;
            _apply(DOTween.Evaluate(ease, fraction));
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _duration;
        private float _lastInsertAt;
        private float _lastTime = -1f;
        private bool _rewinding;
        private bool _started;

        internal Sequence()
            : base(Ease.Linear)
        {
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        internal override bool HasStarted
        {
            get { return _started; }
        }

        internal void AddTween(float at, Tween tween)
        {
            if (tween == null || tween.sequenceParent != null || !tween.isActive)
            {
                return;
            }
            tween.sequenceParent = this;
            DOTween.Remove(tween);
            _items.Add(new Item { At = at, Tween = tween });
            _lastInsertAt = at;
            _duration = Math.Max(_duration, at + tween.FullLength);
        }

        internal void AddCallback(float at, TweenCallback callback)
        {
            _items.Add(new Item { At = at, Callback = callback });
            _duration = Math.Max(_duration, at);
        }

        internal void AddInterval(float interval)
        {
            _duration += interval;
        }

        internal float LastInsertAt
        {
            get { return _lastInsertAt; }
        }

        internal override bool TargetsAlive()
        {
            foreach (var item in _items)
            {
                if (item.Tween != null && item.Tween.isActive && !item.Tween.TargetsAlive())
                {
                    return false;
                }
            }
            return true;
        }

        internal override void RenderLoopTime(float time, bool backwards)
        {
            _started = true;
            if (!backwards && time < _lastTime)
            {
                // A new loop began from the start: the callbacks may fire again.
                _lastTime = -1f;
            }
            // Tweens not reached yet go back to their start, latest first, so earlier ones win.
            for (var i = _items.Count - 1; i >= 0; i--)
            {
                var item = _items[i];
                if (item.Tween != null && time < item.At && item.Tween.HasStarted)
                {
                    item.Tween.RenderNested(0f, backwards);
                }
            }
            foreach (var item in _items)
            {
                if (time < item.At)
                {
                    continue;
                }
                if (item.Tween != null)
                {
                    item.Tween.RenderNested(time - item.At, backwards);
                }
                else if (!backwards && !_rewinding && _lastTime < item.At)
                {
                    DOTween.Invoke(item.Callback);
                }
            }
            // After a backward pass the next forward loop starts over, callbacks included.
            _lastTime = backwards ? -1f : time;
        }

        internal override void Rewind()
        {
            _rewinding = true;
            base.Rewind();
            _rewinding = false;
            _lastTime = -1f;
        }
    }
}
