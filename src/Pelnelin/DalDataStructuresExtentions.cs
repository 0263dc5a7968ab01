/*
 * Adds DalSafeGet, which returns the value for a key, first storing a new V() when the key is
 * missing.
 */
using System.Collections.Generic;

namespace Pelnelin
{
    public static class DalDataStructuresExtentions
    {
        public static V DalSafeGet<K, V>(this Dictionary<K, V> dic, K key) where V : new()
        {
            if (!dic.TryGetValue(key, out V v))
            {
                v = new V();
                dic[key] = v;
            }
            return dic[key];
        }
    }
}
