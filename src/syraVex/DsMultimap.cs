using System.Collections.Generic;
using System.Linq;

namespace syraVex
{
    /// <summary>
    /// Keys stay sorted by the given comparer, or by default ordering without one. Each key keeps
    /// its values in insertion order, duplicates included.
    /// </summary>
    class DsMultiMap<TKey, TValue>
    {
        private SortedDictionary<TKey, List<TValue>> dic;

        public DsMultiMap()
        {
            dic = new SortedDictionary<TKey, List<TValue>>();
        }
        public DsMultiMap(IComparer<TKey> comparer)
        {
            dic = new SortedDictionary<TKey, List<TValue>>(comparer);
        }
        // Add is how multimap differs from ordinary dictionary.
        public void Add(TKey key, TValue value)
        {
            List<TValue> list;
            // SortedDictionary throws on a null key, so Add rejects null keys.
            if (dic.TryGetValue(key, out list))
            {
                // The key already exists. Add the item to the existing list.
                list.Add(value);
            }
            else
            {
                // The key does not exist. Add a new list.
                list = new List<TValue>();
                list.Add(value);
                dic.Add(key, list);
            }
        }

        /// <summary>
        /// Enumerates keys in sorted order. It reflects keys added later.
        /// </summary>
        public IEnumerable<TKey> Keys
        {
            get { return dic.Keys; }
        }

        /// <summary>
        /// An existing key returns the stored list itself, so edits to it change the map.
        /// </summary>
        public List<TValue> this[TKey key]
        {
            get
            {
                List<TValue> list;
                if (dic.TryGetValue(key, out list))
                {
                    return list;
                }
                else
                {
                    // A missing key gets a new empty list that is not stored. Adding to that list
                    // leaves the map unchanged.
                    return new List<TValue>();
                }
            }
        }
    }
}
