/*
 * Splits both texts into alternating runs of digits and non-digits and compares them pair by pair,
 * returning at the first pair that differs. ReadChunk advances each text's own index, and
 * CompareNumbers orders digit runs by length and digits without parsing, so runs of any length
 * work.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZenveFen.Utilities.Comparers
{
    /// <summary>
    /// Natural order of the values' invariant-culture text: runs of digits compare by their number,
    /// other runs as text, so "A2" comes before "A10". A null value counts as empty text.
    /// </summary>
    public class AlphanumComparatorIvariantCultureInfo<T> : IComparer<T>
    {
        public int Compare(T x, T y)
        {
            string s1 = Convert.ToString(x, CultureInfo.InvariantCulture) ?? "";
            string s2 = Convert.ToString(y, CultureInfo.InvariantCulture) ?? "";
            int i1 = 0;
            int i2 = 0;
            while (i1 < s1.Length && i2 < s2.Length)
            {
                string chunk1 = ReadChunk(s1, ref i1);
                string chunk2 = ReadChunk(s2, ref i2);
                int result;
                if (char.IsDigit(chunk1[0]) && char.IsDigit(chunk2[0]))
                {
                    result = CompareNumbers(chunk1, chunk2);
                }
                else
                {
                    result = string.Compare(chunk1, chunk2, StringComparison.InvariantCulture);
                }
                if (result != 0)
                {
                    return result;
                }
            }
            // All runs so far were equal, so the text with less left over sorts first: "A" against
            // "A1" leaves 0 against 1, so "A" < "A1"; both 0 means equal.
            return (s1.Length - i1).CompareTo(s2.Length - i2);
        }

        private static string ReadChunk(string s, ref int index)
        {
            int start = index;
            // The first character fixes the run's kind, and index is below the length here because
            // the loop in Compare checks that first.
            bool isDigit = char.IsDigit(s[index]);
            while (index < s.Length && char.IsDigit(s[index]) == isDigit)
            {
                index++;
            }
            return s.Substring(start, index - start);
        }

        private static int CompareNumbers(string n1, string n2)
        {
            // Leading zeros are dropped, so "007" equals "7"; a longer remaining run is the larger
            // number ("10" beats "9"), and equal lengths compare digit by digit.
            string t1 = n1.TrimStart('0');
            string t2 = n2.TrimStart('0');
            if (t1.Length != t2.Length)
            {
                return t1.Length.CompareTo(t2.Length);
            }
            return string.CompareOrdinal(t1, t2);
        }
    }
}
