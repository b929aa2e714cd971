/*
 * Wraps Unity's JsonUtility. JsonData is an empty serializable base class that config and save
 * types derive from.
 */
using System;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 可以用Json保存和读取的数据（配置、存档）
    /// </summary>
    [Serializable]
    public class JsonData
    {
    }

    /// <summary>
    /// Json工具：与JsonUtility同一套规则，存下的内容两边都能读
    /// </summary>
    public static class JsonUtil
    {
        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonUtility.ToJson(obj, prettyPrint);
        }

        /// <summary>
        /// Parse errors are logged with the target type and turned into null, so callers must
        /// handle null.
        /// </summary>
        public static object ImportFromJsonContent(string jsonContent, Type type)
        {
            try
            {
                return JsonUtility.FromJson(jsonContent, type);
            }
            catch (Exception e)
            {
                LogManager.LogError("Json解析失败:", type, " ", e.Message);
                return null;
            }
        }
    }
}
