// Stand-in helper for UnityEngine's Object.Instantiate: copies a GameObject tree and its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private sealed class RefComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(Object o)
            {
                return RuntimeHelpers.GetHashCode(o);
            }
        }

        private static readonly object Skip = new object();
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool placeAt, Vector3 position, Quaternion rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null)
            {
                sourceGo = sourceComponent.m_GameObject;
            }
            if (sourceGo == null)
            {
                Object asset = (Object)CloneAsset(original);
                asset.name = original.name + "(Clone)";
                return asset;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefComparer());
            GameObject copy = CopyTree(sourceGo, map);
            copy.name = sourceGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (pair.Key is Component src && !(src is Transform))
                {
                    CopyFields(src, (Component)pair.Value, map);
                }
            }

            Transform t = copy.m_Transform;
            if (placeAt)
            {
                t.position = position;
                t.rotation = rotation;
                t.SetParent(parent, true);
            }
            else if (parent != null)
            {
                if (worldPositionStays)
                {
                    t.position = sourceGo.m_Transform.position;
                    t.rotation = sourceGo.m_Transform.rotation;
                    t.m_LocalScale = sourceGo.m_Transform.lossyScale;
                }
                t.SetParent(parent, worldPositionStays);
            }

            // The copy was built inactive so that no message ran half-way; now it wakes as Unity's copy does.
            copy.SetActive(sourceGo.m_ActiveSelf);
            if (sourceComponent != null)
            {
                return map[sourceComponent];
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, src.m_Transform is RectTransform);
            dst.m_ActiveSelf = false;
            map[src] = dst;
            CopyInto(src, dst, map);
            return dst;
        }

        private static void CopyInto(GameObject src, GameObject dst, Dictionary<Object, Object> map)
        {
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.m_Placeholder = src.m_Placeholder;
            CopyTransform(src.m_Transform, dst.m_Transform);
            map[src.m_Transform] = dst.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = dst.AddComponentInternal(c.GetType(), false);
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }
                if (copy is MonoBehaviour mb)
                {
                    SceneRegistry.RegisterBehaviour(mb);
                }
                map[c] = copy;
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_Destroyed)
                {
                    continue;
                }
                GameObject childCopy = new GameObject(child.m_GameObject.name, child is RectTransform);
                childCopy.m_ActiveSelf = child.m_GameObject.m_ActiveSelf;
                map[child.m_GameObject] = childCopy;
                childCopy.m_Transform.m_Parent = dst.m_Transform;
                dst.m_Transform.m_Children.Add(childCopy.m_Transform);
                CopyInto(child.m_GameObject, childCopy, map);
            }
        }

        private static void CopyTransform(Transform src, Transform dst)
        {
            dst.m_LocalRotation = src.m_LocalRotation;
            dst.m_LocalScale = src.m_LocalScale;
            dst.m_LocalPosition = src.m_LocalPosition;
            RectTransform a = src as RectTransform;
            RectTransform b = dst as RectTransform;
            if (a != null && b != null)
            {
                b.m_AnchorMin = a.m_AnchorMin;
                b.m_AnchorMax = a.m_AnchorMax;
                b.m_AnchoredPosition = a.m_AnchoredPosition;
                b.m_SizeDelta = a.m_SizeDelta;
                b.m_Pivot = a.m_Pivot;
                b.m_Z = a.m_Z;
            }
        }

        // ---- fields ----

        // Unity's serialized fields: public or [SerializeField], not static, const, readonly or [NonSerialized].
        // The engine's own components (namespace UnityEngine...) keep their state in private fields: those are all copied.
        private static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] result;
            if (s_Fields.TryGetValue(type, out result))
            {
                return result;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal) && t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (f.IsPublic || engineType || f.IsDefined(typeof(SerializeField), true))
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            s_Fields[type] = result;
            return result;
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            CopyFields(src, dst, map, 0);
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
            {
                object value = CopyValue(f.GetValue(src), f.FieldType, map, depth);
                if (!ReferenceEquals(value, Skip))
                {
                    f.SetValue(dst, value);
                }
            }
        }

        private static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                // A null field stays null in the copy here, while Unity's serializer does not keep
                // null for fields of serializable classes, arrays or lists, so Unity's copy gets a
                // new empty instance in their place.
                return IsSerializableType(declared) ? null : Skip;
            }
            if (value is Object uo)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            // Any struct is copied whole here, with all its fields, while Unity copies only
            // structs it can serialize and only their serialized fields, so other struct fields
            // keep their defaults in Unity's copy.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t.IsValueType)
            {
                return value;
            }
            if (depth >= 10 || !IsSerializableType(t))
            {
                return Skip;
            }
            if (t.IsArray)
            {
                Array source = (Array)value;
                Type element = t.GetElementType();
                Array array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item = CopyValue(source.GetValue(i), element, map, depth + 1);
                    array.SetValue(ReferenceEquals(item, Skip) ? null : item, i);
                }
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    object copied = CopyValue(item, element, map, depth + 1);
                    list.Add(ReferenceEquals(copied, Skip) ? null : copied);
                }
                return list;
            }
            // The copy takes the value's own runtime type in this stub, while Unity's serializer,
            // without [SerializeReference], rebuilds a field as its declared type, so Unity's copy
            // of a subclass instance becomes an instance of the base class.
            object obj;
            try
            {
                obj = Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                obj = RuntimeHelpers.GetUninitializedObject(t);
            }
            CopyFields(value, obj, map, depth + 1);
            return obj;
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object))
            {
                return false;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (t.IsValueType)
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
        }

        // ---- assets ----

        private static object CloneAsset(Object original)
        {
            if (original is Material material)
            {
                return new Material(material);
            }
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyAllFields(original, copy);
            return copy;
        }

        private static void CopyAllFields(Object src, Object dst)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(dst, f.GetValue(src));
                }
            }
        }
    }
}
