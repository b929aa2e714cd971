// Stand-in for Wintellect's PowerCollections: the collection classes the game names, on top of the
// framework's own collections. OrderedDictionary keeps its keys sorted, as PowerCollections' does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public class OrderedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly SortedDictionary<TKey, TValue> _items = new SortedDictionary<TKey, TValue>();

        public virtual ICollection<TKey> Keys
        {
            get { return _items.Keys; }
        }

        public ICollection<TValue> Values
        {
            get { return _items.Values; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public TValue this[TKey key]
        {
            get { return _items[key]; }
            set { _items[key] = value; }
        }

        public void Add(TKey key, TValue value)
        {
            _items.Add(key, value);
        }

        public void Add(KeyValuePair<TKey, TValue> pair)
        {
            _items.Add(pair.Key, pair.Value);
        }

        public bool ContainsKey(TKey key)
        {
            return _items.ContainsKey(key);
        }

        public bool Contains(KeyValuePair<TKey, TValue> pair)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)_items).Contains(pair);
        }

        public bool Remove(TKey key)
        {
            return _items.Remove(key);
        }

        public bool Remove(KeyValuePair<TKey, TValue> pair)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)_items).Remove(pair);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _items.TryGetValue(key, out value);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public struct Pair<TFirst, TSecond> : IComparable<Pair<TFirst, TSecond>>, IEquatable<Pair<TFirst, TSecond>>
    {
        public TFirst First;
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public int CompareTo(Pair<TFirst, TSecond> other)
        {
            var result = Comparer<TFirst>.Default.Compare(First, other.First);
            return result != 0 ? result : Comparer<TSecond>.Default.Compare(Second, other.Second);
        }

        public bool Equals(Pair<TFirst, TSecond> other)
        {
            return EqualityComparer<TFirst>.Default.Equals(First, other.First) &&
                   EqualityComparer<TSecond>.Default.Equals(Second, other.Second);
        }

        public override bool Equals(object obj)
        {
            return obj is Pair<TFirst, TSecond> && Equals((Pair<TFirst, TSecond>)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(First, Second);
        }
    }

    /// <summary>
    /// This stub's Set is HashSet&lt;T&gt;, so its Add keeps an equal item that is already present
    /// and returns true only when the item is new. PowerCollections' own Set.Add works the other
    /// way: it replaces the equal item and returns true when one was already there.
    /// </summary>
    public class Set<T> : HashSet<T>
    {
    }
}
