using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 不绘制、只接收点击的图形
    /// </summary>
    public class Empty4Raycast : MaskableGraphic
    {
    }
}
