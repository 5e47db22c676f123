/*
 * Counts objects by their runtime type in a dictionary keyed by the type's hash code, and reports
 * counts for chosen types or the grand total.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MyUtilities.Helpers
{
    public class ObjectsCounter
    {
        public int TotalEntities => counters.Values.Sum(x => x);

        private Dictionary<int, int> counters { get; }

        public ObjectsCounter()
        {
            counters = new Dictionary<int, int>();
        }

        public void Increase(object o)
        {
            // Counts under the exact runtime type, so GetCount for a base type does not include
            // derived instances; a null argument throws NullReferenceException.
            int code = o.GetType().GetHashCode();
            if (!counters.ContainsKey(code))
                counters.Add(code, 0);
            counters[code]++;
        }

        /// <summary>
        /// Types that were never counted add 0, and with no arguments the result is 0.
        /// </summary>
        public int GetCount(params Type[] types)
        {
            int result = 0;
            foreach (Type type in types)
            {
                int code = type.GetHashCode();
                if (counters.ContainsKey(code))
                    result += counters[code];
            }
            return result;
        }
    }
}
