/*
 * Null-safe emptiness checks for any sequence; IsAny is simply the negation of IsNullOrEmpty.
 */
using System.Collections.Generic;
using System.Linq;

namespace ExtensionMethods {
    public static class IIEnumerableExtention {
        public static bool IsAny<T>(this IEnumerable<T> enumerable) {
            return !enumerable.IsNullOrEmpty();
        }
        /// <summary>
        /// Collections answer from Count without enumerating; other sequences are probed with Any,
        /// which starts enumeration.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable) =>
            null == enumerable
            || ((enumerable is ICollection<T> col)
                ? col.Count < 1
                : !enumerable.Any());
    }
}
