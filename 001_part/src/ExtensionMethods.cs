using System.Collections.Generic;

namespace rails
{
    public static class ExtensionMethods
    {
        // A new list with the same items in random order.
        public static List<T> ShuffleList<T>(this List<T> list)
        {
            List<T> shuffled = new List<T>(list);
            for (int i = shuffled.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T temp = shuffled[i];
                shuffled[i] = shuffled[j];
                shuffled[j] = temp;
            }
            return shuffled;
        }
    }
}
