// Stand-in helper for Unity's script lifecycle: finds the MonoBehaviour messages by reflection and sends them in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal sealed class Messages
        {
            public MethodInfo Awake;
            public MethodInfo OnEnable;
            public MethodInfo Start;
            public MethodInfo Update;
            public MethodInfo FixedUpdate;
            public MethodInfo LateUpdate;
            public MethodInfo OnDisable;
            public MethodInfo OnDestroy;
            public MethodInfo OnApplicationPause;
            public MethodInfo OnApplicationFocus;
            public MethodInfo OnApplicationQuit;
        }

        private static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();

        public static Messages For(Type type)
        {
            Messages m;
            if (!s_Cache.TryGetValue(type, out m))
            {
                m = new Messages
                {
                    Awake = Find(type, "Awake", false),
                    OnEnable = Find(type, "OnEnable", false),
                    Start = Find(type, "Start", false),
                    Update = Find(type, "Update", false),
                    FixedUpdate = Find(type, "FixedUpdate", false),
                    LateUpdate = Find(type, "LateUpdate", false),
                    OnDisable = Find(type, "OnDisable", false),
                    OnDestroy = Find(type, "OnDestroy", false),
                    OnApplicationPause = Find(type, "OnApplicationPause", true),
                    OnApplicationFocus = Find(type, "OnApplicationFocus", true),
                    OnApplicationQuit = Find(type, "OnApplicationQuit", false),
                };
                s_Cache[type] = m;
            }
            return m;
        }

        // The most derived method of that name, public or private, with no parameter (or one bool where allowed).
        private static MethodInfo Find(Type type, string name, bool boolParameterAllowed)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = mi.GetParameters();
                    if (ps.Length == 0 || (boolParameterAllowed && ps.Length == 1 && ps[0].ParameterType == typeof(bool)))
                    {
                        return mi;
                    }
                }
            }
            return null;
        }

        public static object Send(MonoBehaviour target, MethodInfo method, bool arg = false)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                object[] args = method.GetParameters().Length == 1 ? new object[] { arg } : null;
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
            return null;
        }

        // ---- activation ----

        public static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            SceneRegistry.RegisterBehaviour(mb);
            if (c.m_GameObject.activeInHierarchy)
            {
                Wake(mb);
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, For(mb.GetType()).Awake);
            }
            if (mb.m_Enabled && !mb.m_EnableSent && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_EnableSent = true;
                Send(mb, For(mb.GetType()).OnEnable);
            }
        }

        private static void CollectBehaviours(GameObject go, List<MonoBehaviour> result)
        {
            foreach (Component c in go.m_Components)
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    result.Add(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectBehaviours(child.m_GameObject, result);
            }
        }

        // go has just become active in hierarchy: Awake (first time) and OnEnable on it and its active children.
        public static void Activate(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectBehaviours(go, list);
            foreach (MonoBehaviour mb in list)
            {
                Wake(mb);
            }
        }

        // go has just become inactive in hierarchy: OnDisable, and its coroutines stop.
        public static void Deactivate(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectBehaviours(go, list);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.m_EnableSent && !mb.m_GameObject.activeInHierarchy)
                {
                    mb.m_EnableSent = false;
                    Send(mb, For(mb.GetType()).OnDisable);
                }
            }
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.m_GameObject.activeInHierarchy)
                {
                    Coroutines.StopAll(mb);
                }
            }
        }

        public static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || ReferenceEquals(mb.m_GameObject, null))
            {
                return;
            }
            if (mb.m_Enabled)
            {
                Wake(mb);
            }
            else if (mb.m_EnableSent)
            {
                mb.m_EnableSent = false;
                Send(mb, For(mb.GetType()).OnDisable);
            }
        }

        // ---- destruction ----

        public static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed || obj.m_BeingDestroyed)
            {
                return;
            }
            obj.m_BeingDestroyed = true;
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform t)
            {
                // Unity refuses to destroy a Transform and logs an error instead; this stub
                // destroys the Transform's whole GameObject.
                DestroyGameObject(t.m_GameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_EnableSent)
                {
                    mb.m_EnableSent = false;
                    Send(mb, For(mb.GetType()).OnDisable);
                }
                if (mb.m_Awoken)
                {
                    Send(mb, For(mb.GetType()).OnDestroy);
                }
                Coroutines.StopAll(mb);
                SceneRegistry.UnregisterBehaviour(mb);
            }
            c.m_Destroyed = true;
            if (!ReferenceEquals(c.m_GameObject, null))
            {
                c.m_GameObject.m_Components.Remove(c);
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            go.m_BeingDestroyed = true;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            CollectBehaviours(go, list);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.m_EnableSent)
                {
                    mb.m_EnableSent = false;
                    Send(mb, For(mb.GetType()).OnDisable);
                }
            }
            foreach (MonoBehaviour mb in list)
            {
                if (mb.m_Awoken && !mb.m_Destroyed)
                {
                    Send(mb, For(mb.GetType()).OnDestroy);
                }
                Coroutines.StopAll(mb);
            }
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(go.m_Transform);
            }
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    SceneRegistry.UnregisterBehaviour(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                MarkDestroyed(child.m_GameObject);
            }
            SceneRegistry.Unregister(go);
        }

        // ---- application messages ----

        public static void SendApplicationMessage(string message, bool arg)
        {
            foreach (MonoBehaviour mb in SceneRegistry.AllBehaviours())
            {
                if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                Messages m = For(mb.GetType());
                MethodInfo method = message == "OnApplicationPause" ? m.OnApplicationPause
                    : message == "OnApplicationFocus" ? m.OnApplicationFocus
                    : m.OnApplicationQuit;
                Send(mb, method, arg);
            }
        }

        // Start (as a coroutine when it returns IEnumerator).
        public static void SendStart(MonoBehaviour mb)
        {
            mb.m_Started = true;
            object result = Send(mb, For(mb.GetType()).Start);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                Coroutines.Start(mb, routine);
            }
        }
    }
}
