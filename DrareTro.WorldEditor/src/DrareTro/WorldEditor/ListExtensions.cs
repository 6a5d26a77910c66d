/*
 * Shuffles any list in place with Fisher-Yates, drawing every index from one Random shared by all
 * calls.
 */
using System;
using System.Collections.Generic;

namespace DrareTro.WorldEditor
{
    public static class ListExtensions
    {
        private static readonly Random random = new Random();

        // Fisher-Yates shuffle, in place
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                // j runs from 0 to i inclusive, so an item may stay where it is; lists of zero or
                // one item are left unchanged.
                int j = random.Next(i + 1);
                T tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }
    }
}
