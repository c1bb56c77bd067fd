using UnityEngine;
using System.Collections.Generic;

public class RandomUtil {

	public static List<T> RandomRange<T>(List<T> source, int count)
    {
        // When count reaches or exceeds the list size the source list itself is returned, not a
        // copy, so changes by the caller affect the source.
        if (source.Count <= count)
        {
            return source;
        }

        List<T> results = new List<T>();
        List<int> indexes = new List<int>();

        // Selection is by index, so equal values in source are picked as separate items.
        while (results.Count < count)
        {
            int index = Random.Range(0, source.Count);
            T item = source[index];
            if (!indexes.Contains(index))
            {
				indexes.Add(index);
				results.Add(item);
            }
        }
        return results;
    }
}
