/*
 * Copies every source entry into the destination; a key already present is overwritten, so the
 * source value wins.
 */
using System.Collections.Generic;

namespace Intuit.FenriVex.RecommendationsLib
{
    public static class DictionaryExtensions
    {
        public static void Append<K, V>(this IDictionary<K, V> destination, IDictionary<K, V> source)
        {
            foreach (var entry in source)
            {
                destination[entry.Key] = entry.Value;
            }
        }
    }
}
