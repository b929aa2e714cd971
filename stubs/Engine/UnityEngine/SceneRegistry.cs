// Stand-in helper for Unity's scene: the registry of live GameObjects and MonoBehaviours, in creation order.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class SceneRegistry
    {
        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

        public static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        public static void Unregister(GameObject go)
        {
            s_GameObjects.Remove(go);
        }

        public static void RegisterBehaviour(MonoBehaviour b)
        {
            s_Behaviours.Add(b);
        }

        public static void UnregisterBehaviour(MonoBehaviour b)
        {
            s_Behaviours.Remove(b);
        }

        public static GameObject[] AllGameObjects()
        {
            return s_GameObjects.ToArray();
        }

        public static MonoBehaviour[] AllBehaviours()
        {
            return s_Behaviours.ToArray();
        }

        public static int RootIndex(GameObject go)
        {
            int index = 0;
            foreach (GameObject other in s_GameObjects)
            {
                if (other == go)
                {
                    return index;
                }
                if (other.m_Transform.m_Parent == null && !other.m_IsAsset)
                {
                    index++;
                }
            }
            return -1;
        }

        // Active scene objects (GameObjects, or components on active GameObjects) of a type.
        public static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in AllGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        public static void Clear()
        {
            s_GameObjects.Clear();
            s_Behaviours.Clear();
        }
    }
}
