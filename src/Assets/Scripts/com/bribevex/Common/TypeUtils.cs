/*
 * Small helpers for enums, type names, reflection and collections. The enum helpers go through
 * System.Enum, so they work for any enum type T. GetEnumInvalid gives -1 as the marker for an
 * unreadable enum cell. The collection helpers build new lists or arrays, except Resize, which
 * changes the list it is given.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// 类型与枚举工具
    /// </summary>
    public static class TypeUtils
    {
        /// <summary>
        /// 枚举的无效值（-1），表格里的空格或者错误名字都会读成它
        /// </summary>
        public static T GetEnumInvalid<T>()
        {
            // Enum.ToObject accepts -1 even when no member has that value, so callers can test for
            // it with IsEnumDefined or compare against this result.
            return (T)Enum.ToObject(typeof(T), -1);
        }

        public static bool IsEnumDefined<T>(this T value) where T : struct
        {
            return Enum.IsDefined(typeof(T), value);
        }

        public static int GetEnumCount<T>()
        {
            return Enum.GetValues(typeof(T)).Length;
        }

        /// <summary>
        /// 名字 → 枚举值
        /// </summary>
        public static SortedDictionary<string, object> GetEnumSortedDictionary<T>()
        {
            // The ordinal comparer sorts by character code, so upper-case names come before
            // lower-case ones; each value is the boxed enum member.
            var map = new SortedDictionary<string, object>(StringComparer.Ordinal);
            foreach (var name in Enum.GetNames(typeof(T)))
            {
                map[name] = Enum.Parse(typeof(T), name);
            }
            return map;
        }

        /// <summary>
        /// 去掉命名空间的类型名（嵌套类型带外层类型名，避免重名）
        /// </summary>
        public static string GetTypeNameWithoutNamespace<T>()
        {
            var type = typeof(T);
            var fullName = type.FullName ?? type.Name;
            // For a nested type FullName joins the outer and inner names with '+', so
            // com.bribevex.Common.UIConfig+UIData becomes "UIConfig+UIData". The +1 also removes
            // the dot after the namespace.
            return string.IsNullOrEmpty(type.Namespace) ? fullName : fullName.Substring(type.Namespace.Length + 1);
        }
    }

    /// <summary>
    /// 反射工具
    /// </summary>
    public static class ReflectionUtils
    {
        public static object New(Type type, object[] args)
        {
            return Activator.CreateInstance(type, args);
        }
    }

    /// <summary>
    /// 容器工具
    /// </summary>
    public static class ContainerUtils
    {
        public static T Last<T>(IList<T> list)
        {
            // On an empty list the index is -1, which the list's indexer rejects with an
            // exception.
            return list[list.Count - 1];
        }

        public static KeyValuePair<TKey, TValue> First<TKey, TValue>(IDictionary<TKey, TValue> dictionary)
        {
            // Returns whatever pair the dictionary enumerates first; for an empty dictionary the
            // result is default, with a null or zero key.
            foreach (var pair in dictionary)
            {
                return pair;
            }
            return default(KeyValuePair<TKey, TValue>);
        }

        public static List<T> ToList<T>(this IEnumerable<T> items)
        {
            return new List<T>(items);
        }

        public static T[] ToArray<T>(this IEnumerable<T> items)
        {
            // Copies through a List first, so the array is a separate snapshot of the items.
            return new List<T>(items).ToArray();
        }

        /// <summary>
        /// 改变大小：多出的去掉，不够的用create补上
        /// </summary>
        public static void Resize<T>(this List<T> list, int size, Func<T> create)
        {
            // Trims from the end first, then calls create once for each missing slot. Example: 5
            // items and size 3 removes the last 2; 1 item and size 3 adds 2 created items.
            if (list.Count > size)
            {
                list.RemoveRange(size, list.Count - size);
            }
            while (list.Count < size)
            {
                list.Add(create());
            }
        }
    }
}
