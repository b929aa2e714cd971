using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 可以夹带图片与链接的文字（没有图文混排的渲染，按普通文字显示）
    /// </summary>
    public class LinkImageText : Text
    {
    }
}
