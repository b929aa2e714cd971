/*
 * Attribute data only. Each constructor records one way to locate a UI field's target, and the
 * other properties keep their defaults: null Path, false IsSelf, zero Min and Max.
 */
using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// 标记由AutoUIInjectFactory自动填充的界面字段：
    /// ()              按字段名找子节点；
    /// (path)          按路径找子节点；
    /// (path, min, max) 数组：路径里的?依次替换为min, min+1, ... 共max个；
    /// (true)          取物体自身
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class AutoUIInjectAttribute : Attribute
    {
        /// <summary>
        /// 数组路径里被序号替换的字符
        /// </summary>
        public const char IndexPlaceholder = '?';

        public string Path { get; private set; }

        public bool IsSelf { get; private set; }

        /// <summary>
        /// 数组的起始序号
        /// </summary>
        public int Min { get; private set; }

        /// <summary>
        /// 数组的最多个数
        /// </summary>
        public int Max { get; private set; }

        public AutoUIInjectAttribute()
        {
        }

        public AutoUIInjectAttribute(string path)
        {
            Path = path;
        }

        /// <summary>
        /// With a single string argument, overload resolution prefers the one-parameter
        /// constructor, so this one is reached only when min or max is given.
        /// </summary>
        public AutoUIInjectAttribute(string path, int min = 0, int max = 0)
        {
            Path = path;
            Min = min;
            Max = max;
        }

        /// <summary>
        /// Passing false leaves every property at its default, the same as the empty constructor.
        /// </summary>
        public AutoUIInjectAttribute(bool isSelf)
        {
            IsSelf = isSelf;
        }
    }
}
