/*
 * Declares the red-point id enum, whose only member is None with value 0.
 */
namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 红点的Id定义
    /// </summary>
    public static class RedPointNameDefine
    {
        public enum RedPointNameType
        {
            None = 0,
        }
    }
}
