/*
 * Provides three dictionary types. Two of them map a pair of keys to a value by wrapping both keys
 * into one Pair and delegating to a base dictionary, one ordered and one hashed, so the same pair
 * calls work on either. The third keeps a key-to-value map and a value-to-key map in step, so each
 * value belongs to exactly one key and lookups work both ways. Each of its mutating members
 * updates both maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace com.bribevex.Common
{
   
    /// <summary>
    /// Pair keys follow the ordered base dictionary's key order, so Keys and enumeration use that
    /// order.
    /// </summary>
    public class OrderredPairKeyDictionary<TKey1, TKey2, TValue> :Wintellect.PowerCollections.OrderedDictionary<Wintellect.PowerCollections.Pair<TKey1, TKey2>, TValue>, IPairKeyDictionary<TKey1, TKey2, TValue>
    {
        /// <summary>
        /// Copies every entry of propDic through the indexer, so existing pairs are overwritten
        /// rather than rejected; a null source does nothing.
        /// </summary>
        public void AddAll(IPairKeyDictionary<TKey1, TKey2, TValue> propDic)
        {
            if (propDic == null)
            {
                return;
            }

            foreach (Wintellect.PowerCollections.Pair<TKey1, TKey2> pair in propDic.Keys)
            {
                this[pair] = propDic[pair.First, pair.Second];
            }
        }

        /// <summary>
        /// Re-exposes the base Keys to satisfy the interface's Keys member.
        /// </summary>
        public override System.Collections.Generic.ICollection<Wintellect.PowerCollections.Pair<TKey1, TKey2>> Keys { get { return base.Keys;} }

        /// <summary>
        /// Builds a Pair from the two keys on each access, so (1, 2) and (2, 1) are separate
        /// entries.
        /// </summary>
        public TValue this[TKey1 key1, TKey2 key2]
        {
            get
            {
                Wintellect.PowerCollections.Pair<TKey1, TKey2> _Pair = new Wintellect.PowerCollections.Pair<TKey1, TKey2>(key1, key2);
                return base[_Pair];
            }
            set
            {
                Wintellect.PowerCollections.Pair<TKey1, TKey2> _Pair = new Wintellect.PowerCollections.Pair<TKey1, TKey2>(key1, key2);
                base[_Pair] = value;
            }
        }

        public bool TryGetValue(TKey1 k1, TKey2 k2, out TValue value)
        {
            Wintellect.PowerCollections.Pair<TKey1, TKey2> _Pair = new Wintellect.PowerCollections.Pair<TKey1, TKey2>(k1, k2);
            return base.TryGetValue(_Pair, out value);
        }

        public void Add(TKey1 k1, TKey2 k2, TValue value)
        {
            Wintellect.PowerCollections.Pair<TKey1, TKey2> _Pair = new Wintellect.PowerCollections.Pair<TKey1, TKey2>(k1, k2);
            base.Add(_Pair, value);
        }

        public bool Remove(TKey1 k1, TKey2 k2)
        {
            Wintellect.PowerCollections.Pair<TKey1, TKey2> _Pair = new Wintellect.PowerCollections.Pair<TKey1, TKey2>(k1, k2);
            return base.Remove(_Pair);
        }

    }

    /// <summary>
    /// Same pair-key operations as the ordered version, but over a hashed Dictionary, so
    /// enumeration order does not follow the keys.
    /// </summary>
    public class PairKeyDictionary<TKey1, TKey2, TValue> :System.Collections.Generic.Dictionary<Wintellect.PowerCollections.Pair<TKey1, TKey2>, TValue>, IPairKeyDictionary<TKey1, TKey2, TValue>
    {
        public void AddAll(IPairKeyDictionary<TKey1, TKey2, TValue> propDic)
        {
            if (propDic == null)
            {
                return;
            }

            foreach (Wintellect.PowerCollections.Pair<TKey1, TKey2> pair in propDic.Keys)
            {
                this[pair] = propDic[pair.First, pair.Second];
            }
        }

        /// <summary>
        /// Declared with new because Dictionary.Keys is not virtual; it returns the same key
        /// collection.
        /// </summary>
        public new System.Collections.Generic.ICollection<Wintellect.PowerCollections.Pair<TKey1, TKey2>> Keys { get { return base.Keys; } }

        public TValue this[TKey1 key1, TKey2 key2]
        {
            get
            {
                Wintellect.PowerCollections.Pair<TKey1, TKey2> _Pair = new Wintellect.PowerCollections.Pair<TKey1, TKey2>(key1, key2);
                return base[_Pair];
            }
            set
            {
                Wintellect.PowerCollections.Pair<TKey1, TKey2> _Pair = new Wintellect.PowerCollections.Pair<TKey1, TKey2>(key1, key2);
                base[_Pair] = value;
            }
        }

        public bool TryGetValue(TKey1 k1, TKey2 k2, out TValue value)
        {
            Wintellect.PowerCollections.Pair<TKey1, TKey2> _Pair = new Wintellect.PowerCollections.Pair<TKey1, TKey2>(k1, k2);
            return base.TryGetValue(_Pair, out value);
        }

        /// <summary>
        /// Throws ArgumentException when the pair already exists, unlike the indexer setter, which
        /// overwrites.
        /// </summary>
        public void Add(TKey1 k1, TKey2 k2, TValue value)
        {
            Wintellect.PowerCollections.Pair<TKey1, TKey2> _Pair = new Wintellect.PowerCollections.Pair<TKey1, TKey2>(k1, k2);
            base.Add(_Pair, value);
        }

        public bool Remove(TKey1 k1, TKey2 k2)
        {
            Wintellect.PowerCollections.Pair<TKey1, TKey2> _Pair = new Wintellect.PowerCollections.Pair<TKey1, TKey2>(k1, k2);
            return base.Remove(_Pair);
        }

    }

    /// <summary>
    /// 属性两边通用的字典类
    /// </summary>
    public class TwoWayDictionary<TKey, TValue> : ITwoWayDictionary<TKey, TValue>
    {
        #region fields


        /// <summary>
        /// Forward and Reverse must always hold the same pairs, mirrored. A value may appear only
        /// once, because it is a key in Reverse.
        /// </summary>
        readonly IDictionary<TKey, TValue>
            Forward = new Dictionary<TKey, TValue>();

        readonly IDictionary<TValue, TKey>
            Reverse = new Dictionary<TValue, TKey>();

        #endregion
        #region constructors

        public TwoWayDictionary() { }

        /// <summary>
        /// Adds items one by one, so a repeated key or value throws partway and leaves the earlier
        /// items in place.
        /// </summary>
        public TwoWayDictionary(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            foreach (KeyValuePair<TKey, TValue> item in items)
                Add(item);
        }

        #endregion
        #region IEnumerable implementation

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return this.Forward.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
        #region ICollection implementation

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            this.Forward.Clear();
            this.Reverse.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            TValue value;

            // Matches only when the key exists and its stored value equals the given one.
            if (TryGetValue(item.Key, out value))
                return item.Value.Equals(value);

            return false;
        }

        /// <summary>
        /// Copies pairs in Forward enumeration order, starting at arrayIndex.
        /// </summary>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            foreach (var kvp in Forward)
                array[arrayIndex++] = kvp;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when both key and value match; a key holding a different value is left
            // alone.
            return Contains(item) && Remove(item.Key);
        }

        public int Count { get { return this.Forward.Count; } }

        public bool IsReadOnly
        {
            get
            {
                return this.Forward.IsReadOnly
                    && this.Reverse.IsReadOnly;
            }
        }

        #endregion
        #region IDictionary implementation

        public void Add(TKey key, TValue value)
        {
            // The value check runs first and Forward.Add runs before Reverse.Add, so a duplicate
            // value or a duplicate key throws before Reverse changes.
            if (ContainsValue(value))
                throw new ArgumentException("An item with the same value has already been added.", "value");
            this.Forward.Add(key, value);
            this.Reverse.Add(value, key);
        }

        public bool ContainsKey(TKey key)
        {
            return this.Forward.ContainsKey(key);
        }

        /// <summary>
        /// Removes the mirrored entry from Reverse first, finding it through the key's current
        /// value.
        /// </summary>
        public bool Remove(TKey key)
        {
            if (!ContainsKey(key))
                return false;

            return this.Reverse.Remove(this.Forward[key])
                && this.Forward.Remove(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return this.Forward.TryGetValue(key, out value);
        }

        /// <summary>
        /// Reading a missing key returns default(TValue) instead of throwing.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                TValue value;

                TryGetValue(key, out value);

                return value;
            }
            set
            {
                // Assigning a value held by another key throws, while giving a key its own value
                // again passes. With {1:a}, this[2]=a throws, while this[1]=b removes 1 and
                // re-adds it with b.
                if (ContainsValue(value) && !EqualityComparer<TKey>.Default.Equals(this.Reverse[value], key))
                    throw new ArgumentException("An item with the same value has already been added.", "value");
                if (ContainsKey(key))
                    Remove(key);

                Add(key, value);
            }
        }

        public ICollection<TKey> Keys { get { return this.Forward.Keys; } }
        public ICollection<TValue> Values { get { return this.Forward.Values; } }

        #endregion
        #region extra functionalities

        public bool ContainsValue(TValue value)
        {
            return this.Reverse.ContainsKey(value);
        }

        /// <summary>
        /// Mirror of Remove(TKey): finds the key through Reverse, then deletes the pair from both
        /// maps.
        /// </summary>
        public bool RemoveValue(TValue value)
        {
            if (!ContainsValue(value))
                return false;

            return this.Forward.Remove(this.Reverse[value])
                && this.Reverse.Remove(value);
        }

        /// <summary>
        /// Reverse lookup; returns false and the default key when the value is absent.
        /// </summary>
        public bool TryGetKey(TValue value, out TKey key)
        {
            return this.Reverse.TryGetValue(value, out key);
        }

        #endregion
    }

   
}
