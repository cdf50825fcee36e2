using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Utilities
{
    public static class DoubleSequenceUtilities
    {
        /// <summary>
        /// The least of the numbers.
        /// </summary>
        public static double GetMin(this IEnumerable<double> values)
        {
            return values.Min();
        }

        /// <summary>
        /// The greatest of the numbers.
        /// </summary>
        public static double GetMax(this IEnumerable<double> values)
        {
            return values.Max();
        }
    }
}
