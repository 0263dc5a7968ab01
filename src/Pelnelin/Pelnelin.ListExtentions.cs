/*
 * Adds list helpers: Last and RemoveLast index Count - 1, so both throw on an empty list; Copy
 * builds a new list holding the same elements.
 */
using System.Collections.Generic;

namespace Pelnelin
{
    public static class ListExtensions
    {
        public static T Last<T>(this List<T> list)
        {
            return list[list.Count - 1];
        }

        public static void RemoveLast<T>(this List<T> list)
        {
            list.RemoveAt(list.Count - 1);
        }
        public static List<T> Copy<T>(this List<T> list)
        {
            List<T> result = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                result.Add(list[i]);
            }
            return result;
        }
    }
}
