/*
 * Supplies LINQ-style helpers for sequences and collections. The filters are mostly deferred and
 * run their delegates only when the result is enumerated. The helpers that act on items, count
 * them or build collections do their work at call time. Where a deferred helper validates its
 * arguments, the check sits outside the iterator so that it fails at the call, as Distinct does
 * before handing over to DistinctIterator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUADATO.Harness.Common.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Lets callers enumerate a possibly null sequence without a null check.
        /// </summary>
        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> source) => source ?? Enumerable.Empty<T>();

        /// <summary>
        /// Runs the action at once for each item in order; the null check comes first, so no item
        /// is visited when the action is missing.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            foreach (T item in source)
            {
                action(item);
            }
        }

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> source) where T : class
        {
            return source.Where(item => item != null);
        }

        /// <summary>
        /// This is not an iterator itself, so a null predicate throws at the call rather than on
        /// first enumeration.
        /// </summary>
        public static IEnumerable<T> WhereNot<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            return source.Where(item => !predicate(item));
        }

        /// <summary>
        /// True for null as well as for a sequence with no elements; IsEmpty below calls Any
        /// directly, which throws ArgumentNullException on null.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

        public static bool IsEmpty<T>(this IEnumerable<T> source) => !source.Any();

        /// <summary>
        /// Wraps one value as a one-element sequence, and a null item still yields one element.
        /// </summary>
        public static IEnumerable<T> Enumerate<T>(this T item)
        {
            yield return item;
        }

        /// <summary>The elements with distinct keys, keeping the first element of each key.</summary>
        public static IEnumerable<T> Distinct<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (keySelector == null)
            {
                throw new ArgumentNullException(nameof(keySelector));
            }

            // The checks above run at call time; only the loop in DistinctIterator is deferred.
            return DistinctIterator(source, keySelector);
        }

        /// <summary>
        /// Reads at most count elements: for a three-element iterator and count 5, Take yields 3,
        /// so the result is false. Collections answer from Count without enumerating, and a count
        /// of zero or less is always true.
        /// </summary>
        public static bool CountAtLeast<T>(this IEnumerable<T> source, int count)
        {
            if (count <= 0)
            {
                return true;
            }

            if (source is ICollection<T> collection)
            {
                return collection.Count >= count;
            }

            return source.Take(count).Count() == count;
        }

        /// <summary>
        /// Tries the predicates in order and returns the first element matched by the first predicate that matches any
        /// element; the default of <typeparamref name="T"/> when none does.
        /// </summary>
        public static T FirstOrDefaultDisjunctive<T>(this IEnumerable<T> source, params Func<T, bool>[] predicates)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Materialized once because every predicate scans all items again.
            IList<T> items = source as IList<T> ?? source.ToList();
            // Predicate order outranks element order. For items a, B with the predicates (is upper
            // case, any), the result is B because the first predicate already matches it. A null
            // predicates array yields the default.
            foreach (Func<T, bool> predicate in predicates ?? Array.Empty<Func<T, bool>>())
            {
                foreach (T item in items)
                {
                    if (predicate(item))
                    {
                        return item;
                    }
                }
            }

            return default;
        }

        /// <summary>The last <paramref name="count"/> elements (all of them when there are fewer).</summary>
        public static IEnumerable<T> GetLast<T>(this IEnumerable<T> source, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (count <= 0)
            {
                return Enumerable.Empty<T>();
            }

            // Copies the source eagerly. For five items and count 2 the skip is 3, which leaves
            // the last two; for count 9 the skip is clamped to 0.
            List<T> items = source.ToList();
            return items.Skip(Math.Max(0, items.Count - count));
        }

        public static void AddRange<T>(this ICollection<T> target, IEnumerable<T> items)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // A null items sequence adds nothing.
            foreach (T item in items ?? Enumerable.Empty<T>())
            {
                target.Add(item);
            }
        }

        /// <summary>Passes the elements through and reports each null element via <see cref="RedPillMod"/>.</summary>
        public static IEnumerable<T> AssertNotNulElementRedPill<T>(this IEnumerable<T> source, string owner, string message,
            bool throwOnNull)
        {
            // As an iterator, this checks nothing until the result is enumerated. A null element
            // is reported through RedPillMod.Fail and still passed on unless throwOnNull is set.
            // With throwOnNull it is reported first, and then the exception ends the enumeration.
            foreach (T item in source)
            {
                if (item == null)
                {
                    RedPillMod.Fail(owner, message);
                    if (throwOnNull)
                    {
                        throw new InvalidOperationException(message);
                    }
                }

                yield return item;
            }
        }

        /// <summary>Calls <paramref name="factory"/> with 0 .. <paramref name="count"/> - 1.</summary>
        public static IEnumerable<T> RepeatCall<T>(this Func<int, T> factory, int count)
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            // ToList calls the factory at once, once per index: count 3 calls it with 0, 1 and 2,
            // and a negative count gives an empty list.
            return Enumerable.Range(0, Math.Max(0, count)).Select(factory).ToList();
        }

        /// <summary>A dictionary with one value per key: the value of the first element of each key (null keys are skipped).</summary>
        public static IDictionary<TKey, TValue> ToMultiMap<TSource, TKey, TValue>(this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector)
        {
            if (keySelector == null)
            {
                throw new ArgumentNullException(nameof(keySelector));
            }

            if (valueSelector == null)
            {
                throw new ArgumentNullException(nameof(valueSelector));
            }

            var result = new Dictionary<TKey, TValue>();
            foreach (TSource item in source)
            {
                TKey key = keySelector(item);
                // The first element wins, and a later element with the same key is skipped without
                // calling valueSelector.
                if (key != null && !result.ContainsKey(key))
                {
                    result.Add(key, valueSelector(item));
                }
            }

            return result;
        }

        private static IEnumerable<T> DistinctIterator<T, TKey>(IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seenKeys = new HashSet<TKey>();
            foreach (T item in source)
            {
                // HashSet.Add returns false for a key already seen, so only the first element per
                // key passes; keys use the default equality comparer.
                if (seenKeys.Add(keySelector(item)))
                {
                    yield return item;
                }
            }
        }
    }
}
