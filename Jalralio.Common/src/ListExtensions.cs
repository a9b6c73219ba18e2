/*
 * Compares two lists in order using default element equality: two nulls count as equal, and a
 * single null counts as unequal.
 */
using System.Collections.Generic;
using System.Linq;

namespace Jalralio.Common
{
    public static class ListExtensions
    {
        public static bool EqualsAll<T>(this IList<T> a, IList<T> b)
        {
            if (a == null || b == null)
            {
                return a == null && b == null;
            }

            // Unequal counts return early. Otherwise SequenceEqual walks both lists, so [1,2]
            // against [2,1] fails at the first element.
            if (a.Count != b.Count)
            {
                return false;
            }

            return a.SequenceEqual(b);
        }
    }
}
