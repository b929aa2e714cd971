using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 客户端调试组件：挂在入口上，调试工具挂在这里（发布版本没有调试工具）
    /// </summary>
    public class ClientDebug : MonoBehaviour
    {
    }
}
