/*
 * Wraps a sequence so that a percentage callback fires as each element is consumed. The
 * one-argument overload finds the element count, copying the input into a list when it is not a
 * collection, and hands off to the counted overload, which yields lazily.
 */
using System;
using System.Collections.Generic;

namespace Graphing {
    public static class Extensions {
        public static IEnumerable<T> WithProgressReporting<T>(this IEnumerable<T> sequence, Action<int> reportProgress) {
            if (sequence == null) {
                throw new ArgumentNullException("sequence");
            }

            // Determine whether we can obtain a count of elements:
            var countable = sequence as ICollection<T>;
            if (countable == null) {
                // No, so enumerate and count ourselves:
                countable = new List<T>(sequence);
            }

            int itemCount = countable.Count;

            // Defer back to the original method:
            return WithProgressReporting(
                countable,
                itemCount,
                reportProgress);
        }

        public static IEnumerable<T> WithProgressReporting<T>(
        this IEnumerable<T> sequence,
        long itemCount,
        Action<int> reportProgress) {
            if (sequence == null) {
                throw new ArgumentNullException("sequence");
            }

            int completed = 0;
            foreach (T item in sequence) {
                yield return item;

                completed++;
                // Reported after the consumer asks for the next element. For example, 1 of 3 gives
                // (int)33.33 = 33, and the last element gives 100.
                reportProgress((int)(((double)completed / itemCount) * 100));
            }
        }
    }
}
