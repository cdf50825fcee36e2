using System.Globalization;
using System.Threading;

namespace Ac.Mui.Utils
{
    /// <summary>
    /// The culture that the tools run in: the user's own, or the user's with English decimals so that
    /// numbers read and write with a point whatever the regional settings.
    /// </summary>
    public static class Culture
    {
        /// <summary>The thread's culture when the tools were first loaded.</summary>
        private static readonly CultureInfo Original = Thread.CurrentThread.CurrentCulture;

        public static void ResetCurrentCultureToOriginal()
        {
            Thread.CurrentThread.CurrentCulture = Original;
        }

        /// <summary>
        /// Keeps the current culture but with the decimal point and group comma of English numbers.
        /// </summary>
        public static void SetEnglishDecimalNumberFormat()
        {
            CultureInfo culture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            NumberFormatInfo english = CultureInfo.InvariantCulture.NumberFormat;
            culture.NumberFormat.NumberDecimalSeparator = english.NumberDecimalSeparator;
            culture.NumberFormat.NumberGroupSeparator = english.NumberGroupSeparator;
            culture.NumberFormat.CurrencyDecimalSeparator = english.CurrencyDecimalSeparator;
            culture.NumberFormat.CurrencyGroupSeparator = english.CurrencyGroupSeparator;
            culture.NumberFormat.PercentDecimalSeparator = english.PercentDecimalSeparator;
            culture.NumberFormat.PercentGroupSeparator = english.PercentGroupSeparator;
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
