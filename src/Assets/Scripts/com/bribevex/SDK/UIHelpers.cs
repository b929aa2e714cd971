/*
 * Small UI helpers sharing a namespace. They are a transparent-white colour constant, Text graying
 * and fading, a component that tweens the saturation float on its Image's material, one that runs
 * a coroutine to hand a screen-sized texture to a callback at end of frame, and an empty marker
 * component.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 公用的常量
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// 全透明的白色
        /// </summary>
        public static readonly Color ColorTransparencyWhite = new Color(1f, 1f, 1f, 0f);
    }

    /// <summary>
    /// 文字的置灰与半透明
    /// </summary>
    public static class TextUtils
    {
        // 置灰前的颜色，恢复时用
        private static readonly ConditionalWeakTable<Text, object> s_OriginalColors = new ConditionalWeakTable<Text, object>();

        /// <summary>
        /// The first graying records the colour in a weak table keyed by the Text, so repeated grey
        /// calls keep the true original and a destroyed Text's entry can be collected. Graying
        /// keeps alpha; ungraying restores and forgets the colour, and does nothing for a Text
        /// never grayed.
        /// </summary>
        public static void MakeGrey(Text text, bool isGrey)
        {
            if (null == text)
            {
                return;
            }
            object original;
            if (isGrey)
            {
                if (!s_OriginalColors.TryGetValue(text, out original))
                {
                    s_OriginalColors.Add(text, text.color);
                }
                text.color = new Color(0.5f, 0.5f, 0.5f, text.color.a);
                return;
            }
            if (s_OriginalColors.TryGetValue(text, out original))
            {
                text.color = (Color)original;
                s_OriginalColors.Remove(text);
            }
        }

        public static void MakeAlpha(Text text, bool isAlpha = true, float alpha = 0.7f)
        {
            if (null == text || !isAlpha)
            {
                return;
            }
            // Opacity becomes 1 - alpha, so the default 0.7 leaves 0.3; passing isAlpha false
            // changes nothing and does not restore an earlier fade.
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1.0f - alpha);
        }
    }

    /// <summary>
    /// 图片置灰的过渡：在time秒内改变置灰材质的饱和度
    /// </summary>
    public class UIGrayTimeHelper : MonoBehaviour
    {
        public const string SaturationProperty = "_Saturation";

        [NonSerialized] private Tweener _tweener;

        public void Do(float from, float to, float time)
        {
            // Any running tween is killed first so two can't write the material at once; the
            // completion callback clears the field again.
            if (null != _tweener)
            {
                _tweener.Kill();
            }
            var image = GetComponent<Image>();
            _tweener = TweenBase.DoValueActing(value =>
            {
                // The Image is fetched once per call and checked on every step, since it may be
                // gone mid-tween.
                if (null != image && null != image.material)
                {
                    image.material.SetFloat(SaturationProperty, value);
                }
            }, from, to, time, Ease.Linear, 0, () => _tweener = null);
        }

        private void OnDestroy()
        {
            if (null != _tweener)
            {
                _tweener.Kill();
                _tweener = null;
            }
        }
    }

    /// <summary>
    /// 截屏：在帧末截取屏幕（模糊后）交给回调
    /// </summary>
    public class ScreenMonoBehaviourHelper : MonoBehaviour
    {
        public void CalcScreenShotWithBlur(Action<Texture2D> callback)
        {
            StartCoroutine(CalcScreenShotWithBlurAsync(callback));
        }

        private IEnumerator CalcScreenShotWithBlurAsync(Action<Texture2D> callback)
        {
            yield return new WaitForEndOfFrame();
            // 没有渲染输出：截到的是屏幕大小的空白图
            var texture = new Texture2D(Screen.width, Screen.height);
            texture.name = "ScreenShot";
            if (null != callback)
            {
                callback(texture);
            }
        }
    }

    /// <summary>
    /// 标记：挂了它的粒子不参与遮罩裁剪
    /// </summary>
    public class RuleOutHelper : MonoBehaviour
    {
    }
}
