/*
 * Gives each component type T one shared instance: Instance reuses a component it finds or
 * creates, and OnDestroy clears the cache so the next access finds or creates another.
 */
using UnityEngine;

namespace com.bribevex.SDK.Http
{
    /// <summary>
    /// 常驻场景的MonoBehaviour单例：第一次访问时查找，找不到则创建同名GameObject挂上组件
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                // Unity's == treats a destroyed component as null, so a destroyed instance is
                // replaced here.
                if (_instance == null)
                {
                    // FindObjectOfType skips inactive objects; only a newly created object is
                    // marked DontDestroyOnLoad.
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        _instance = go.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
