/*
 * Reads a table row field by field. Each Parse fills its ref target and returns the serializer, so
 * calls chain, as in s.Parse(i, ref a).Parse(i, ref b). Calls must follow the column order, and
 * unused columns must be passed with SkipField, or later fields read the wrong columns.
 */
namespace com.bribevex.Common
{
    using UnityEngine;

    /// <summary>
    /// 表格一行的读取器：每次Parse读一列，读完移到下一列
    /// </summary>
    public interface ITableSerializer
    {
        ITableSerializer Parse(int lineIndex, ref int value);
        ITableSerializer Parse(int lineIndex, ref uint value);
        ITableSerializer Parse(int lineIndex, ref bool value);
        ITableSerializer Parse(int lineIndex, ref long value);
        ITableSerializer Parse(int lineIndex, ref ulong value);
        ITableSerializer Parse(int lineIndex, ref float value);
        ITableSerializer Parse(int lineIndex, ref string value);
        ITableSerializer Parse(int lineIndex, ref string[] value);
        ITableSerializer Parse(int lineIndex, ref int[] value);
        ITableSerializer Parse(int lineIndex, ref float[] value);
        ITableSerializer Parse(int lineIndex, ref Vector2 value);
        ITableSerializer Parse(int lineIndex, ref Vector3 value);
        ITableSerializer Parse(int lineIndex, ref Vector4 value);
        ITableSerializer Parse(int lineIndex, ref Color value);
        /// <summary>
        /// The generic overloads take a fallback value of type T, passed as defualtEnumValue.
        /// </summary>
        ITableSerializer Parse<T>(int lineIndex, ref T value, T defualtEnumValue);
        ITableSerializer Parse<T>(int lineIndex, ref T[] value, T defualtEnumValue);
        void SkipField(int lineIndex);
    }
}
