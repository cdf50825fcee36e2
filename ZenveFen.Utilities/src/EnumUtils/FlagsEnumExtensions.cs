using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Utilities.EnumUtils
{
    /// <summary>
    /// The flags of a value of a [Flags] enum.
    /// </summary>
    public static class FlagsEnumExtensions
    {
        /// <summary>
        /// The defined one-bit values that the value holds.
        /// </summary>
        public static IEnumerable<T> GetIndividualFlags<T>(this T value) where T : Enum
        {
            var bits = Convert.ToInt64(value);
            return Enum.GetValues(typeof(T)).Cast<T>().Where(flag =>
            {
                var flagBits = Convert.ToInt64(flag);
                return flagBits != 0 && (flagBits & (flagBits - 1)) == 0 && (bits & flagBits) == flagBits;
            });
        }

        /// <summary>
        /// Whether the value holds all bits of the flag.
        /// </summary>
        public static bool Has<T>(this T value, T flag) where T : Enum
        {
            var flagBits = Convert.ToInt64(flag);
            return (Convert.ToInt64(value) & flagBits) == flagBits;
        }
    }
}
