/*
 * Dictionary helpers that write or read a key without throwing when it is absent.
 */
using System.Collections.Generic;

public static class CommonExtension
{
    public static void AddOrUpdate<T,TJ>(this IDictionary<T,TJ> dict,T key,TJ val)
    {
        if (dict.ContainsKey(key))
            dict[key] = val;
        else
            dict.Add(key, val);
    }

    public static TJ GetOrDefault<T,TJ>(this IDictionary<T,TJ> dict,T key)
    {
        // A missing key returns default(TJ), null for reference types and zero for numbers, so
        // callers can't tell it from a stored default.
        if (dict.ContainsKey(key))
            return dict[key];
        else
            return default(TJ);
    }
}
