/*
 * Outer joins for in-memory sequences: full, left and right. Each pairs items by key and passes a
 * missing side to the result selector as null (full) or default (left, right).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Scanner.Engine.Extensions
{
    public static class JoinExtensions
    {
        /// <summary>
        /// Pairs driven by outer come first, then the inner items with no outer match. Outer keys
        /// {1, 2} and inner keys {2, 3} give (1, null), (2, 2), (null, 3). Duplicate keys multiply:
        /// one outer and two inner with key 2 give two pairs. The class constraints let null stand
        /// for the missing side.
        /// </summary>
        public static IEnumerable<TResult> FullOuterJoin<TOuter, TInner, TKey, TResult>(this IEnumerable<TOuter> outer,
            IEnumerable<TInner> inner,
            Func<TOuter, TKey> outerKeySelector,
            Func<TInner, TKey> innerKeySelector,
            Func<TOuter, TInner, TResult> resultSelector)
            where TOuter : class
            where TInner : class
        {
            // Both lookups are built when the method is called. The two queries stay deferred and
            // enumerate outer and inner again when the result is read.
            var innerLookup = inner.ToLookup(innerKeySelector);
            var outerLookup = outer.ToLookup(outerKeySelector);

            var innerJoin =
                from innerItem in inner
                where !outerLookup.Contains(innerKeySelector(innerItem))
                select resultSelector(null, innerItem);

            var outerJoin =
                from outerItem in outer
                from innerItem in innerLookup[outerKeySelector(outerItem)].DefaultIfEmpty()
                select resultSelector(outerItem, innerItem);

            return outerJoin.Concat(innerJoin);
        }

        public static IEnumerable<TResult> LeftJoin<TOuter, TInner, TKey, TResult>(this IEnumerable<TOuter> outer,
            IEnumerable<TInner> inner,
            Func<TOuter, TKey> outerKeySelector,
            Func<TInner, TKey> innerKeySelector,
            Func<TOuter, TInner, TResult> resultSelector)
        {
            // Every outer item appears at least once; with no match it is paired with
            // default(TInner).
            return outer.GroupJoin(
                inner,
                outerKeySelector,
                innerKeySelector,
                (o, i) => new { o, i = i.DefaultIfEmpty() })
                .SelectMany(m => m.i.Select(inn => resultSelector(m.o, inn)));
        }

        public static IEnumerable<TResult> RightJoin<TOuter, TInner, TKey, TResult>(this IEnumerable<TOuter> outer,
            IEnumerable<TInner> inner,
            Func<TOuter, TKey> outerKeySelector,
            Func<TInner, TKey> innerKeySelector,
            Func<TOuter, TInner, TResult> resultSelector)
        {
            // Mirror of LeftJoin driven by inner: results follow inner order, and an inner item
            // with no match gets default(TOuter).
            return inner.GroupJoin(
                    outer,
                    innerKeySelector,
                    outerKeySelector,
                    (i, o) => new { i, o = o.DefaultIfEmpty() })
                .SelectMany(m => m.o.Select(outt => resultSelector(outt, m.i)));
        }

    }
}
