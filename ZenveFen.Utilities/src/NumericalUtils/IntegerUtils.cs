/*
 * Parity tests written as int extension methods.
 */
namespace ZenveFen.Utilities.NumericalUtils
{
    /// <summary>
    /// Parity of whole numbers.
    /// </summary>
    public static class IntegerUtils
    {
        public static bool IsEven(this int value)
        {
            return value % 2 == 0;
        }

        public static bool IsOdd(this int value)
        {
            // For -3 the remainder is -1, hence the test is != 0 rather than == 1.
            return value % 2 != 0;
        }
    }
}
