/*
 * Shuffles a list in place with the Fisher–Yates method. Walking n down from the end, each slot
 * swaps with a random slot at or before it.
 */
using System;
using System.Collections.Generic;

namespace HearCoachLogic
{
    public static class ListExtensions
    {
        public static void Shuffle<T>(this IList<T> list)
        {
            Random rnd = new Random();

            int n = list.Count;
            while (n > 1)
            {
                n--;
                // The range 0..n includes n itself, so an element may stay where it is.
                int k = rnd.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
