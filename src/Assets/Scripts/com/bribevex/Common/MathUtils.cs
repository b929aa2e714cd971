/*
 * Holds shared numeric constants and static extension helpers for bit access, tolerant float
 * comparison, random picks, saturating addition, zero-guarded division, clamping, rounding and
 * angle math. The helpers depend on one another: the saturating adds call their matching overflow
 * checks, the float and double divisions call IsEqual, the int clamp widens into the long clamp,
 * and the vector rounding overloads round each component through the float version. The list and
 * array pickers draw indices from the int Random overload, whose upper bound is excluded. The
 * class holds no mutable state, but Random<T>(List<T>, int) removes the items it picks from the
 * caller's list.
 */
#region

using System;
using System.Collections.Generic;
using IFix.Core;
using UnityEngine;

#endregion

namespace com.bribevex.Common
{
    /// <summary>
    ///     MathUtils (通用算法库)
    ///     DESC:
    ///     1.优先建议使用常量.
    /// </summary>
    public static class MathUtils
    {
        // Short
        public const short ShortInvalid = -1;

        // Int
        public const int IntOne = 1;
        public const int IntInvalid = -1;
        public const int IntMaxValue = int.MaxValue;
        public const int IntZero = 0;
        public const int IntTen = 10;
        /// <summary>
        /// Declared as long rather than int, so any expression using it is promoted to long.
        /// </summary>
        public const long IntThousand = 1000;

        // UInt
        public const uint UIntInvalid = uint.MaxValue;
        public const uint UIntZero = 0;

        // Long
        public const long LongInvalid = -1;
        public const long LongZero = 0;

        // ULong
        public const ulong ULongInvalid = ulong.MaxValue;
        public const ulong ULongZero = 0;

        // Float
        public const float FloatOne = 1;
        public const float FloatMinusOne = -1;
        public const float FloatInvalid = -1;
        public const float FloatZero = 0;
        public const float FloatHalf = 0.5f;
        public const float FloatOnePercent = 0.01f;
        public const float FloatOneQianPercent = 0.001f;
        public const float FloatOneWanPercent = 0.0001f;

        // Double
        public const double DoubleInvalid = -1d;
        public const double DoubleZero = 0;

        // Bool
        public const int True = 1;
        public const int False = 0;

        // 单位换算
        public const long BytesPerKb = 1024;
        public const long KbPerMb = 1024;
        /// <summary>
        /// Equals BytesPerKb * KbPerMb, that is 1024 * 1024.
        /// </summary>
        public const long BytesPerMb = 1048576;
        /// <summary>
        /// The reciprocal 1 / 1024, which is exact in float. MbPerKb uses the same value.
        /// </summary>
        public const float KbPerByte = 0.0009765625f;
        public const float MbPerKb = 0.0009765625f;
        /// <summary>
        /// Approximately 1 / 1048576, the reciprocal of BytesPerMb.
        /// </summary>
        public const float MbPerByte = 9.536743E-7f;

        // 角度
        public const float CircleDegree = 360;
        public const float HalfCircleDegree = 180;

        #region 位相关

        /// <summary>
        ///     获取Int某一位的值.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="mask">0-31</param>
        /// <returns></returns>
        public static int GetIntSomeBit(int src, int mask)
        {
            // Shifts the wanted bit down to position 0 and masks it off. For example, src = 6
            // (binary 110) gives 1 for mask 1 and 0 for mask 0. C# uses only the low 5 bits of an
            // int shift count, so mask 32 behaves like mask 0.
            return (src >> mask) & 1;
        }

        /// <summary>
        ///     设置Int某一位的值.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="mask">0-31</param>
        /// <param name="flag"></param>
        /// <returns>设置后的Int</returns>
        public static int SetIntSomeBit(ref int src, int mask, bool flag)
        {
            // Writes the change back through ref and also returns the new value. For example, src
            // = 6 with mask 1 and flag false clears bit 1, giving 4.
            if (!flag) // 将第mask位清零 &
            {
                return src &= ~(1 << mask);
            }
            // For example, src = 6 with mask 0 and flag true sets bit 0, giving 7.
            return src |= 1 << mask; // 将第mask位置一 |
        }

        #endregion

        #region int  long  float  double单位换算

        /// <summary>
        ///     double比较
        /// </summary>
        /// <param name="sdouble"></param>
        /// <param name="ddouble"></param>
        /// <returns></returns>
        [IDTag(1)]
        public static bool IsEqual(this double sdouble, double ddouble)
        {
            // The difference must fall within plus or minus Mathf.Epsilon, the smallest positive
            // float. For normal magnitudes this is effectively an exact-equality test, even though
            // the operands are doubles.
            return sdouble - ddouble <= Mathf.Epsilon && sdouble - ddouble >= -Mathf.Epsilon;
        }

        /// <summary>
        ///     float比较
        /// </summary>
        /// <param name="sfloat"></param>
        /// <param name="dfloat"></param>
        /// <returns></returns>
        [IDTag(0)]
        public static bool IsEqual(this float sfloat, float dfloat)
        {
            return sfloat - dfloat <= Mathf.Epsilon && sfloat - dfloat >= -Mathf.Epsilon;
        }

        public static bool IntToBool(this int value)
        {
            // Only exactly 1 maps to true. Values such as 2 or -1 return false, even though
            // BoolToInt only ever produces 0 or 1.
            return value == IntOne;
        }

        public static int BoolToInt(this bool value)
        {
            return value == true ? 1 : 0;
        }

        public static float StringToFloat(this string value)
        {
            // Convert.ToSingle parses with the current culture, returns 0 for a null string and
            // throws FormatException for text that is not a number.
            return Convert.ToSingle(value);
        }

        #endregion

        #region 随机数

        /// <summary>
        ///     随机浮点数:[min,max].
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        [IDTag(0)]
        public static float Random(float min, float max)
        {
            // Unity's float Range includes both ends, unlike the int overload below.
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        ///     随机整数:[min,max).
        ///     DESC:Int整数上限不包含.
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        [IDTag(1)]
        public static int Random(int min, int max)
        {
            // The upper bound is excluded, which is why the list and array pickers can pass Count
            // or Length directly and get indices 0 to Count - 1.
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        ///     获取数组随机一项.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static T Random<T>(List<T> values)
        {
            if (values == null || values.Count <= IntZero)
            {
                // A null or empty list returns default(T), which cannot be told apart from a
                // stored default value.
                return default(T);
            }
            return values[Random(0, values.Count)];
        }

        /// <summary>
        ///     随机获取List<T>里随机数量的一组数据.
        ///     Desc:随机后会剔除掉随机取到的数据
        /// </summary>
        /// <param name="values"></param>
        /// <param name="count">需要取的数量</param>
        /// <returns></returns>
        public static List<T> Random<T>(List<T> values, int count)
        {
            if (values == null
                || count <= 0
                || values.Count <= IntZero
                || values.Count < count)
            {
                // When the request cannot be met, the same list instance is returned unchanged
                // rather than a copy. This includes count <= 0 and count larger than the list.
                return values;
            }
            List<T> result = new List<T>();
            // Samples without replacement: each picked element is removed from the caller's list,
            // so the list shrinks by count items. The guard above ensures the list never runs
            // empty mid-loop. For example, [a,b,c,d] with count 2 might pick index 2 (c), then
            // pick from [a,b,d].
            while (result.Count < count)
            {
                int index = Random(0, values.Count);
                var value = values[index];
                result.Add(value);
                values.RemoveAt(index);
            }
            return result;
        }

        /// <summary>
        ///     获取数组随机一项.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static T Random<T>(params T[] values)
        {
            // Because of params, a call with no arguments arrives as an empty array and returns
            // default(T).
            if (values == null || values.Length == IntZero)
            {
                return default(T);
            }
            return values[Random(0, values.Length)];
        }

        /// <summary>
        ///     随机获取 ranges 中的区间, 然后在该区间内取随机值.
        /// </summary>
        /// <param name="ranges">每个Vector2{x:起始随机值,y:结束随机值}</param>
        /// <returns></returns>
        [IDTag(2)]
        public static float Random(Vector2[] ranges)
        {
            if (ranges == null || ranges.Length == IntZero)
            {
                return FloatZero;
            }
            // Each range has equal chance regardless of its width. The value is then drawn
            // inclusively between x and y of the chosen range.
            int index = MathUtils.Random(0, ranges.Length);
            return MathUtils.Random(ranges[index].x, ranges[index].y);
        }

        #endregion

        #region 安全运算

        #region 有符号整数加法溢出  

        /// <summary>
        ///     A+B是否溢出
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsShortAddOverflow(this short a, short b)
        {
            // The sum is computed as an int and truncated to short, so any wrap happens at this
            // cast.
            short result = (short)(a + b);
            // Overflow is only possible when both operands share a sign (xor >= 0). It has
            // happened when the result's sign differs from a's. For example, 32767 + 1 wraps to
            // -32768, so this returns true. Both sides are evaluated because & does not
            // short-circuit.
            return (a ^ b) >= 0 & (a ^ result) < 0;
        }

        /// <summary>
        ///     溢出返回最大值，负向溢出返回最小值
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static short SafeAddShort(this short a, short b)
        {
            if (!a.IsShortAddOverflow(b))
            {
                return (short)(a + b);
            }
            // On overflow both operands have the same sign, so a's sign alone decides the
            // direction. For example, -30000 + -5000 returns short.MinValue.
            return a < 0 ? short.MinValue : short.MaxValue;
        }

        /// <summary>
        ///     A+B是否溢出
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsIntAddOverflow(this int a, int b)
        {
            // Relies on the sum wrapping rather than throwing, as it does in an unchecked context.
            // For example, int.MaxValue + 1 yields int.MinValue, which the sign test flags.
            int result = a + b;
            return (a ^ b) >= 0 & (a ^ result) < 0;
        }

        /// <summary>
        ///     溢出返回最大值，负向溢出返回最小值
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int SafeAddInt(this int a, int b)
        {
            if (!a.IsIntAddOverflow(b))
            {
                return a + b;
            }
            // Saturates toward the shared sign of the operands, as in the short version.
            return a < 0 ? int.MinValue : IntMaxValue;
        }

        /// <summary>
        ///     A+B是否溢出
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsLongAddOverflow(this long a, long b)
        {
            // Same sign test as the int version, applied to 64-bit values.
            long result = a + b;
            return (a ^ b) >= 0 & (a ^ result) < 0;
        }

        /// <summary>
        ///     溢出返回最大值，负向溢出返回最小值
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static long SafeAddLong(this long a, long b)
        {
            if (!a.IsLongAddOverflow(b))
            {
                return a + b;
            }
            return a < 0 ? long.MinValue : long.MaxValue;
        }

        #endregion

        #region 除数为0错误

        /// <summary>
        ///     安全整数除法
        /// </summary>
        /// <param name="numerator"></param>
        /// <param name="denominator"></param>
        public static int SafeDivideInt(this int numerator, int denominator)
        {
            // A zero denominator yields 0 instead of a DivideByZeroException.
            if (denominator == IntZero)
            {
                return IntZero;
            }
            // Integer division truncates toward zero, so -7 / 2 gives -3.
            return numerator / denominator;
        }

        /// <summary>
        ///     安全长整除法
        /// </summary>
        /// <param name="numerator"></param>
        /// <param name="denominator"></param>
        public static long SafeDivideLong(this long numerator, long denominator)
        {
            if (denominator == LongZero)
            {
                return LongZero;
            }
            return numerator / denominator;
        }

        /// <summary>
        ///     安全浮点除法
        ///     DESC:浮点数不需要判断溢出
        /// </summary>
        /// <param name="numerator"></param>
        /// <param name="denominator"></param>
        public static float SafeDivideFloat(this float numerator, float denominator)
        {
            // Any denominator within plus or minus Mathf.Epsilon counts as zero and yields 0. Tiny
            // nonzero denominators above that tolerance still divide normally.
            if (IsEqual(denominator, FloatZero))
            {
                return FloatZero;
            }
            return numerator / denominator;
        }

        /// <summary>
        ///     安全双精度除法
        ///     DESC:浮点数不需要判断溢出
        /// </summary>
        /// <param name="numerator"></param>
        /// <param name="denominator"></param>
        public static double SafeDivideDouble(this double numerator, double denominator)
        {
            // The double is compared against the float epsilon tolerance that IsEqual uses.
            if (IsEqual(denominator, DoubleZero))
            {
                return DoubleZero;
            }
            return numerator / denominator;
        }

        #endregion

        #endregion

        #region 限定范围

        /// <summary>
        ///     保证值在一定闭区间内.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        [IDTag(0)]
        public static float MinMax(this float value, float left, float right)
        {
            float min, max;
            // The bounds may come in either order and are sorted first. For example, value 12 with
            // left 10 and right 0 gives min 0, max 10, and returns 10.
            if (left < right)
            {
                min = left;
                max = right;
            }
            else
            {
                min = right;
                max = left;
            }
            return Math.Min(Math.Max(value, min), max);
        }

        [IDTag(1)]
        public static long MinMax(this long value, long left, long right)
        {
            long min, max;
            // Same ordering of the bounds as the float version, followed by two explicit clamps.
            if (left < right)
            {
                min = left;
                max = right;
            }
            else
            {
                min = right;
                max = left;
            }
            if (value < min)
            {
                value = min;
            }
            if (value > max)
            {
                value = max;
            }
            return value;
        }

        [IDTag(2)]
        public static int MinMax(this int value, int left, int right)
        {
            // Widens to reuse the long version. Both bounds come from int arguments, so the
            // clamped result always fits back into int without loss.
            return (int)MinMax((long)value, (long)left, (long)right);
        }

        #endregion

        #region 精度保持

        /// <summary>
        ///     精度控制.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="precision"></param>
        [IDTag(0)]
        public static float HoldPrecision(this float value, int precision)
        {
            // The float is widened to double and rounded with Math.Round's default to-even rule,
            // then narrowed again. For example, 1.25f with precision 1 gives 1.2. Math.Round
            // throws ArgumentOutOfRangeException for precision outside 0 to 15.
            return (float)Math.Round(value, precision);
        }

        /// <summary>
        ///     精度控制.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        [IDTag(1)]
        public static Vector2 HoldPrecision(this Vector2 value,
            int precision)
        {
            // Each component is rounded independently through the float overload.
            return new Vector2(value.x.HoldPrecision(precision),
                value.y.HoldPrecision(precision));
        }

        /// <summary>
        ///     精度控制.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        [IDTag(2)]
        public static Vector3 HoldPrecision(this Vector3 value,
            int precision)
        {
            // Each component is rounded independently through the float overload.
            return new Vector3(value.x.HoldPrecision(precision),
                value.y.HoldPrecision(precision),
                value.z.HoldPrecision(precision));
        }


        /// <summary>
        ///     精度控制.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        [IDTag(3)]
        public static Vector4 HoldPrecision(this Vector4 value,
            int precision)
        {
            // Each component is rounded independently through the float overload.
            return new Vector4(value.x.HoldPrecision(precision),
                value.y.HoldPrecision(precision),
                value.z.HoldPrecision(precision),
                value.w.HoldPrecision(precision));
        }

        #endregion

        #region Others

        /// <summary>
        ///     值是否在两个数值区间内.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="leftValue"></param>
        /// <param name="rightValue"></param>
        /// <returns></returns>
        public static bool IsBetweenTwo(this float value,
            float leftValue, float rightValue)
        {
            // Values that match either bound within IsEqual's tolerance count as inside.
            if (value.IsEqual(leftValue) || value.IsEqual(rightValue))
            {
                return true;
            }
            // True when the value lies above exactly one bound, which works whichever bound is
            // larger. For example, left 0 and right 10 with value 5 gives true xor false, so true.
            // Value 12 gives true xor true, so false.
            return value - leftValue > FloatZero ^ value - rightValue > FloatZero;
        }

        /// <summary>
        ///     是否是奇数.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static bool IsOdd(int n)
        {
            // The low bit is 1 for odd numbers, including negatives in two's complement (-3 & 1 is
            // 1). Convert.ToBoolean maps nonzero to true.
            return Convert.ToBoolean(n & 1);
        }

        /// <summary>
        ///     两角度画弧的计算方法
        /// </summary>
        /// <param name="value"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static float Sin(this float value, float angle)
        {
            // Converts degrees to radians, then scales the sine by value. For example, value 2 at
            // 30 degrees returns 1.
            double realAngle = Math.PI * angle / HalfCircleDegree;
            return (float)(value * Math.Sin(realAngle));
        }

        /// <summary>
        ///     两角度画弧的计算方法
        /// </summary>
        /// <param name="value"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static float Cos(this float value, float angle)
        {
            // Same degree-to-radian conversion. For example, value 2 at 60 degrees returns about
            // 1.
            double realAngle = Math.PI * angle / HalfCircleDegree;
            return (float)(value * Math.Cos(realAngle));
        }

        /// <summary>
        ///     获取两点之间的角度.
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        /// <returns></returns>
        public static double AngleOfPoint( this Vector2 startPos, Vector2 endPos)
        {
            // Atan2 receives (dx, dy), so the angle is measured from the +y axis, and negation
            // flips its sign. Straight up gives 0, right gives -90, left gives 90, and down gives
            // -180. Identical points give 0.
            return -Math.Atan2((endPos.x - startPos.x), (endPos.y - startPos.y)) * HalfCircleDegree / Math.PI;
        }

        #endregion
    }
}
