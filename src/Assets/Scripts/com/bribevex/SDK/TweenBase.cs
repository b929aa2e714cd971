/*
 * Drives a UI node from TweenData.From to TweenData.To with DOTween. Act kills any running tween
 * and resolves Auto to a concrete type. It then tweens a value from 0 to 1, lerps the two Vector4
 * endpoints and applies the result to position, scale, rotation, color or alpha. _tweener holds
 * the running tween and is cleared on completion or by KillActing. DoValueActing is the shared
 * helper that DoColor and outside callers also use.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 挂在界面节点上的补间：按TweenData从From变到To（位置、缩放、旋转、颜色或透明度）
    /// </summary>
    public class TweenBase : MonoBehaviour
    {
        public enum TweenType
        {
            /// <summary>
            /// 节点上有可见图形就变颜色，没有就变位置
            /// </summary>
            Auto,
            AnchoredPosition,
            Scale,
            Rotation,
            Color,
            Alpha,
        }

        [Serializable]
        public class Data
        {
            /// <summary>
            /// The components of From and To that are used depend on Type: x and y for anchored
            /// position, x to z for local position, scale and rotation, all four as RGBA for Color,
            /// and only x for Alpha.
            /// </summary>
            public TweenType Type = TweenType.Auto;
            public float Time = 0.3f;
            public float Delay;
            public Ease DoTweenType = Ease.Linear;
            public Vector4 From = Vector4.one;
            /// <summary>
            /// Both endpoints default to Vector4.one, so an unedited tween changes nothing and only
            /// takes time.
            /// </summary>
            public Vector4 To = Vector4.one;
        }

        public Data TweenData = new Data();

        /// <summary>
        /// 补间播完（或被停止）时回调
        /// </summary>
        [NonSerialized] public Action OnStop;

        [NonSerialized] private Tweener _tweener;

        public float TotalTime
        {
            // For example, Delay 0.2 and Time 0.3 give 0.5 seconds.
            get { return TweenData.Delay + TweenData.Time; }
        }

        public bool IsActing
        {
            get { return null != _tweener; }
        }

        public void PerformActing()
        {
            Act(TweenData.From, TweenData.To);
        }

        public void PerformReverseActing()
        {
            Act(TweenData.To, TweenData.From);
        }

        public void KillActing()
        {
            if (null != _tweener)
            {
                // Kill without arguments skips OnComplete, so OnStop does not run here; clearing
                // _tweener makes IsActing false afterwards.
                _tweener.Kill();
                _tweener = null;
            }
        }

        private void Act(Vector4 from, Vector4 to)
        {
            KillActing();
            var type = TweenData.Type;
            if (TweenType.Auto == type)
            {
                // Auto picks Color when the node has any Graphic other than UI.Empty4Raycast,
                // otherwise AnchoredPosition; it is resolved anew on each call.
                type = Array.Exists(GetComponents<Graphic>(), graphic => !(graphic is UI.Empty4Raycast)) ? TweenType.Color : TweenType.AnchoredPosition;
            }
            // From与To相同的补间不改变节点，只占用时间
            _tweener = DoValueActing(value =>
                {
                    if (from != to)
                    {
                        // With eases such as OutBack the eased value can go below 0 or above 1,
                        // and LerpUnclamped then lets the node overshoot From or To.
                        Apply(type, Vector4.LerpUnclamped(from, to, value));
                    }
                },
                0, 1, TweenData.Time, TweenData.DoTweenType, TweenData.Delay, () =>
                {
                    // Cleared before OnStop runs, so IsActing is already false inside the handler.
                    _tweener = null;
                    if (null != OnStop)
                    {
                        OnStop();
                    }
                });
        }

        private void Apply(TweenType type, Vector4 value)
        {
            // Unity's == reports a destroyed component as null, so a tween still running after the
            // node is destroyed stops touching it.
            if (this == null)
            {
                return;
            }
            switch (type)
            {
                case TweenType.AnchoredPosition:
                    var rectTransform = transform as RectTransform;
                    if (null != rectTransform)
                    {
                        // The implicit Vector4-to-Vector2 conversion keeps only x and y.
                        rectTransform.anchoredPosition = value;
                    }
                    else
                    {
                        transform.localPosition = value;
                    }
                    break;
                case TweenType.Scale:
                    transform.localScale = value;
                    break;
                case TweenType.Rotation:
                    transform.localEulerAngles = value;
                    break;
                case TweenType.Color:
                    // Every Graphic on the node is recolored, including any UI.Empty4Raycast.
                    foreach (var graphic in GetComponents<Graphic>())
                    {
                        graphic.color = value;
                    }
                    break;
                case TweenType.Alpha:
                    // Alpha goes through a CanvasGroup, so it also fades the node's children.
                    GameObjectHelper.TouchComponent<CanvasGroup>(gameObject).alpha = value.x;
                    break;
            }
        }

        /// <summary>
        /// 在time秒内把数值从from变到to，每帧回调setter
        /// </summary>
        public static Tweener DoValueActing(Action<float> setter, float from, float to, float time, Ease ease,
            float delay = 0, Action complete = null)
        {
            // With no time and no delay, the end value is applied, complete runs synchronously and
            // null is returned, so callers must accept a null tweener.
            if (time <= 0 && delay <= 0)
            {
                setter(to);
                if (null != complete)
                {
                    complete();
                }
                return null;
            }
            // current is the tween's getter state, captured by both lambdas, so DOTween reads back
            // the last value it set.
            var current = from;
            var tweener = DOTween.To(() => current, value =>
            {
                current = value;
                setter(value);
            }, to, time).SetEase(ease);
            if (delay > 0)
            {
                tweener.SetDelay(delay);
            }
            if (null != complete)
            {
                tweener.OnComplete(() => complete());
            }
            return tweener;
        }

        /// <summary>
        /// 在time秒内把图形的颜色从from变到to
        /// </summary>
        public static Tweener DoColor(Graphic graphic, Color from, Color to, float time)
        {
            if (null == graphic)
            {
                return null;
            }
            return DoValueActing(value =>
            {
                // The graphic may be destroyed while the tween runs; this check stops further
                // color writes from then on.
                if (graphic != null)
                {
                    graphic.color = Color.LerpUnclamped(from, to, value);
                }
            }, 0, 1, time, Ease.Linear);
        }
    }

    /// <summary>
    /// 普通补间（界面里用[AutoUIInject]取得）
    /// </summary>
    public class Tween : TweenBase
    {
    }
}
