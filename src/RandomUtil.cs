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

        // Selection is by equality, so with duplicate values in source fewer distinct items than
        // count may exist and the loop would never finish.
        while (results.Count < count)
        {
            int index = Random.Range(0, source.Count);
            T card = source[index];
            if (!results.Contains(card))
            {
				results.Add(card);
            }
        }
        return results;
    }
}
