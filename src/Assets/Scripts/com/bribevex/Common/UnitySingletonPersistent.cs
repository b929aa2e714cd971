/*
 * Gives each MonoBehaviour type T one lazily created instance on its own GameObject, named after
 * T, which survives scene loads.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 常驻的MonoBehaviour单例：第一次访问时创建，切换场景不销毁
    /// </summary>
    public class UnitySingletonPersistent<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_Instance;

        public static T Instance
        {
            get
            {
                // Nothing here registers a component of T that is already in a scene; the first
                // access to Instance always creates its own object.
                if (null == s_Instance)
                {
                    var gameObject = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(gameObject);
                    s_Instance = gameObject.AddComponent<T>();
                }
                return s_Instance;
            }
        }
    }
}
