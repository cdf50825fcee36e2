using System.Linq;

namespace ZenveFen.Utilities
{
    /// <summary>
    /// String helpers used by the tools.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>True for null, empty or only white space, as string.IsNullOrWhiteSpace.</summary>
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>The time now to the minute, as yyyyMMddHHmm.</summary>
        public static string GetTimeStampWithMinutes()
        {
            return System.DateTime.Now.ToString("yyyyMMddHHmm");
        }

        private static readonly char[] InvalidFileNameChars = { '<', '>', ':', '"', '|', '?', '*' };

        /// <summary>
        /// Replaces each character that a Windows file name cannot hold with '_'. Folder separators
        /// stay, so a name may carry subfolders ("a\b.xml").
        /// </summary>
        public static string PrepareFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }
            return new string(fileName.Select(c => c < ' ' || InvalidFileNameChars.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// Reads the first run of digits in the text into number; false, and number unchanged,
        /// when the text holds none.
        /// </summary>
        public static bool ExtractIntegerFromString(string text, ref int number)
        {
            string digits = new string((text ?? string.Empty).SkipWhile(c => !char.IsDigit(c)).TakeWhile(char.IsDigit).ToArray());
            return digits.Length > 0 && int.TryParse(digits, out number);
        }
    }
}
