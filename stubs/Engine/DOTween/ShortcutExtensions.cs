// Stand-in for DOTween's ShortcutExtensions: the Transform tweens the game calls.

using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's own DOMove takes an optional snapping flag that rounds to whole values; this
        /// stub has no such parameter and never snaps.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            return Create(target, duration,
                () => from = target.position,
                t => target.position = Vector3.LerpUnclamped(from, endValue, t));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            var from = 0f;
            return Create(target, duration,
                () => from = target.localPosition.y,
                t =>
                {
                    var position = target.localPosition;
                    position.y = from + (endValue - from) * t;
                    target.localPosition = position;
                });
        }

        /// <summary>Rotates to the given euler angles, each axis the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            var change = Vector3.zero;
            return Create(target, duration,
                () =>
                {
                    from = target.rotation.eulerAngles;
                    change = new Vector3(Mathf.DeltaAngle(from.x, endValue.x), Mathf.DeltaAngle(from.y, endValue.y),
                        Mathf.DeltaAngle(from.z, endValue.z));
                },
                t => target.rotation = Quaternion.Euler(from + change * t));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            return Create(target, duration,
                () => from = target.localScale,
                t => target.localScale = Vector3.LerpUnclamped(from, endValue, t));
        }

        private static Tweener Create(Transform target, float duration, System.Action capture, System.Action<float> apply)
        {
            var tweener = new Tweener(target, duration, capture, apply);
            DOTween.Add(tweener);
            return tweener;
        }
    }
}
