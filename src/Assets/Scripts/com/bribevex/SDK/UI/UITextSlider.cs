/*
 * Drives a Slider and its Text label together: SetValue writes current/max as the fill fraction
 * and as text, so 3 and 4 give 0.75 and "3/4".
 */
using com.bribevex.Common;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 带文字的进度条：文字显示“当前/最大”
    /// </summary>
    public class UITextSlider : AutoInjectUI
    {
        [AutoUIInject(true)]
        public Slider Slider;

        [AutoUIInject("Text")]
        public Text Text;

        public float value
        {
            get { return null == Slider ? 0 : Slider.value; }
            set
            {
                if (null != Slider)
                {
                    Slider.value = value;
                }
            }
        }

        public void SetValue(long current, long max)
        {
            // A max of zero or less yields 0 instead of dividing.
            value = max > 0 ? (float)current / max : 0;
            if (null != Text)
            {
                Text.text = current + "/" + max;
            }
        }
    }
}
