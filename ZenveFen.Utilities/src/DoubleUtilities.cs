using System;
using System.Linq;

namespace ZenveFen.Utilities
{
    public static class DoubleUtilities
    {
        private const double Tolerance = 1e-9;

        public static bool IsZero(this double value)
        {
            return Math.Abs(value) < Tolerance;
        }

        /// <summary>A length given in feet, the model's own unit: the number as it is.</summary>
        public static double Feet(this double value)
        {
            return value;
        }

        /// <summary>The number rounded to a whole number (halves away from zero).</summary>
        public static double ZeroDecimals(this double value)
        {
            return Math.Round(value, 0, MidpointRounding.AwayFromZero);
        }

        /// <summary>The number written without decimals (rounded, halves away from zero).</summary>
        public static string ToStringWithZeroDecimals(this double value)
        {
            return value.ToString("0", System.Globalization.CultureInfo.InvariantCulture);
        }

        private const double EqualityTolerance = 1e-6;

        /// <summary>
        /// True when the numbers differ by no more than the tolerance.
        /// </summary>
        public static bool IsDoublesEqual(this double value1, double value2)
        {
            return Math.Abs(value1 - value2) <= EqualityTolerance;
        }

        /// <summary>
        /// True when the first number is greater than the second or equal to it within the tolerance.
        /// </summary>
        public static bool IsMoreOrEqual(this double value1, double value2)
        {
            return value1 > value2 || IsDoublesEqual(value1, value2);
        }

        /// <summary>
        /// True when the first number is less than the second or equal to it within the tolerance.
        /// </summary>
        public static bool IsLessOrEqual(this double value1, double value2)
        {
            return value1 < value2 || IsDoublesEqual(value1, value2);
        }

        /// <summary>
        /// True when the first number is greater than the second by more than the tolerance.
        /// </summary>
        public static bool IsMoreAndNotEqual(this double value1, double value2)
        {
            return value1 > value2 && !IsDoublesEqual(value1, value2);
        }

        /// <summary>
        /// True when the first number is less than the second by more than the tolerance.
        /// </summary>
        public static bool IsLessAndNotEqual(this double value1, double value2)
        {
            return value1 < value2 && !IsDoublesEqual(value1, value2);
        }

        /// <summary>
        /// True when the number is neither NaN nor infinite.
        /// </summary>
        public static bool IsValid(this double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        /// <summary>
        /// Exchanges the two numbers.
        /// </summary>
        public static void Swap(ref this double first, ref double second)
        {
            var temp = first;
            first = second;
            second = temp;
        }

        public static double GetMin(params double[] values)
        {
            return values.Min();
        }

        /// <summary>
        /// The number rounded to the given count of decimals.
        /// </summary>
        public static double RoundOff(double value, double decimals)
        {
            return Math.Round(value, (int)decimals);
        }

        /// <summary>
        /// The cosine of the angle, or 1 where it vanishes (at a right angle), so that a length
        /// divided by it stays finite.
        /// </summary>
        public static double SafeCos(this double angle)
        {
            double cos = Math.Cos(angle);
            return Math.Abs(cos) < Tolerance ? 1 : cos;
        }

        /// <summary>
        /// The tangent of the angle, or 0 at a right angle where it has none.
        /// </summary>
        public static double SafeTan(this double angle)
        {
            return Math.Abs(Math.Cos(angle)) < Tolerance ? 0 : Math.Tan(angle);
        }

        /// <summary>
        /// True for an angle of a quarter or three quarters of a turn (pi/2 or 3pi/2, any number of
        /// whole turns apart; -pi/2 counts).
        /// </summary>
        public static bool Is90Or270Angle(this double angle)
        {
            return IsDoublesEqual(Math.Abs(Math.IEEERemainder(angle, Math.PI)), Math.PI / 2);
        }

        public static bool Is90OrMinus90Angle(this double angle)
        {
            return Is90Or270Angle(angle);
        }

        /// <summary>
        /// True for no turn or a whole turn.
        /// </summary>
        public static bool Is0Or360Angle(this double angle)
        {
            return IsDoublesEqual(Math.IEEERemainder(angle, 2 * Math.PI), 0);
        }

        /// <summary>
        /// True for an angle that is a whole number of quarter turns: level or plumb.
        /// </summary>
        public static bool IsZeroOr90or180Angle(double angle)
        {
            return IsDoublesEqual(Math.IEEERemainder(angle, Math.PI / 2), 0);
        }

        /// <summary>
        /// True when the number is above zero by more than the tolerance.
        /// </summary>
        public static bool IsMoreThenZero(this double value)
        {
            return value > EqualityTolerance;
        }

        /// <summary>True when the value lies between the two bounds (either order), the bounds included.</summary>
        public static bool IsBetween(this double value, double bound1, double bound2)
        {
            double min = System.Math.Min(bound1, bound2), max = System.Math.Max(bound1, bound2);
            return value.IsMoreOrEqual(min) && value.IsLessOrEqual(max);
        }

        /// <summary>True when the value is above zero and below the limit, each by more than the tolerance.</summary>
        public static bool IsMoreThenZeroAndLessThen(this double value, double limit)
        {
            return value.IsMoreThenZero() && value < limit - EqualityTolerance;
        }
    }
}
