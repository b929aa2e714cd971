/*
 * Creates one T on the first read of Instance and reuses it. T needs a public parameterless
 * constructor.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 普通单例：第一次访问时创建
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T s_Instance;

        public static T Instance
        {
            get { return s_Instance ?? (s_Instance = new T()); }
        }
    }
}
