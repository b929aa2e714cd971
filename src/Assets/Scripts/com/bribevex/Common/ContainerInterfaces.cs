/*
 * Interfaces only. One is a dictionary indexed by two keys whose Keys are pairs. The other is a
 * two-way dictionary that declares nothing beyond IDictionary.
 */
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// 两个键的字典
    /// </summary>
    public interface IPairKeyDictionary<TKey1, TKey2, TValue>
    {
        ICollection<Wintellect.PowerCollections.Pair<TKey1, TKey2>> Keys { get; }

        TValue this[TKey1 key1, TKey2 key2] { get; set; }
    }

    /// <summary>
    /// 两边都能查的字典
    /// </summary>
    public interface ITwoWayDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
    }
}
