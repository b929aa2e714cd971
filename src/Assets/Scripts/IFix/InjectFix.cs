/*
 * Only logs which case holds: a plain message when no patch file exists at the save path, and an
 * error when one does. Nothing is read or applied.
 */
using com.bribevex.Common;

namespace IFix
{
    /// <summary>
    /// 加载热更补丁：补丁放在存档目录（PathUtils.InjectFixCodePath），没有补丁就不加载
    /// </summary>
    public class InjectFix
    {
        public void Inject()
        {
            if (!System.IO.File.Exists(PathUtils.InjectFixCodePath))
            {
                LogManager.Log("没有热更补丁:", PathUtils.InjectFixCodePath);
                return;
            }

            LogManager.LogError("本版本不支持加载热更补丁:", PathUtils.InjectFixCodePath);
        }
    }
}
