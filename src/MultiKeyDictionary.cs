/*
 * A two-level dictionary: an outer key selects an inner dictionary, which maps a second key to the
 * value.
 */
using System.Collections.Generic;

//T1 主key, T2 子key， T3 value
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Reading a missing outer key creates and stores an empty inner dictionary instead of
    /// throwing.
    /// </summary>
    public new Dictionary<T2,T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
            {
                Add(key,new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> inner ;
            TryGetValue(key, out inner);
            return inner;
        }
    }

    public bool ContainsKey(T1 key1,T2 key2)
    {
        Dictionary<T2, T3> inner;
        TryGetValue(key1, out inner);
        if(inner == null) return false;
        return inner.ContainsKey(key2);
    }
}
