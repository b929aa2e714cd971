/*
 * Fixed-size arrays built from repeated table columns. TableDataArray creates every element in
 * advance. Each element reads its own columns through MapData or passes them with SkipField. Count
 * reports how many valid elements come before the first invalid one.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 表格里连续几列组成的数组的一个元素
    /// </summary>
    public interface ITableDataArrayElement
    {
        bool Valid { get; }

        void MapData(ITableSerializer s, int lineIndex);

        void SkipField(ITableSerializer s, int lineIndex);
    }

    public class StringDataArrayElement : ITableDataArrayElement
    {
        public string Param;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            s.Parse(lineIndex, ref Param);
        }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            s.SkipField(lineIndex);
        }

        /// <summary>
        /// A null or empty Param makes the element invalid.
        /// </summary>
        public bool Valid => !string.IsNullOrEmpty(Param);
    }

    /// <summary>
    /// 最多maxCount个元素的数组，Count是有效元素的个数
    /// </summary>
    public class TableDataArray<T> where T : ITableDataArrayElement, new()
    {
        public readonly T[] Elements;

        public TableDataArray(int maxCount)
        {
            // A maxCount of zero gives an empty array with a Count of zero.
            Elements = new T[maxCount];
            for (var i = 0; i < maxCount; ++i)
            {
                Elements[i] = new T();
            }
        }

        public int Count
        {
            get
            {
                var count = 0;
                // Stops at the first invalid element: valid, invalid, valid gives a Count of 1.
                while (count < Elements.Length && Elements[count].Valid)
                {
                    ++count;
                }
                return count;
            }
        }
    }
}
