// Stand-in for UniLinq (Unity's own copy of LINQ): the query methods the game calls, handed on to System.Linq.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UniLinq
{
    public static class Enumerable
    {
        public static IEnumerable<int> Range(int start, int count) => System.Linq.Enumerable.Range(start, count);

        public static bool Any<T>(this IEnumerable<T> source) => System.Linq.Enumerable.Any(source);

        public static bool Any<T>(this IEnumerable<T> source, Func<T, bool> predicate) => System.Linq.Enumerable.Any(source, predicate);

        public static bool Contains<T>(this IEnumerable<T> source, T value) => System.Linq.Enumerable.Contains(source, value);

        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate) => System.Linq.Enumerable.Where(source, predicate);

        public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector) =>
            System.Linq.Enumerable.Select(source, selector);

        public static IOrderedEnumerable<T> OrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) =>
            System.Linq.Enumerable.OrderBy(source, keySelector);

        public static List<T> ToList<T>(this IEnumerable<T> source) => System.Linq.Enumerable.ToList(source);

        public static T[] ToArray<T>(this IEnumerable<T> source) => System.Linq.Enumerable.ToArray(source);
    }
}
