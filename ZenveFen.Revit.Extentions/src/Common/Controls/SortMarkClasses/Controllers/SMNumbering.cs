using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using ZenveFen.Utilities.Comparers;

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>
    /// Numbers elements by a sort-mark configuration: identical elements (equal values of the
    /// compared parameters) get one number; the groups are numbered in the order of the sort
    /// parameters (numbers by value, text in natural order), then of their compared values.
    /// </summary>
    public static class SMNumbering
    {
        /// <summary>
        /// Writes the numbers into the configuration's sort-mark parameter. The elements of
        /// <paramref name="exceptList"/> are left alone; those that have no writable sort-mark
        /// parameter are added to it.
        /// </summary>
        public static void SortMarkElements(List<Element> elements, SMConfig config, ref List<Element> exceptList)
        {
            if (exceptList == null)
            {
                exceptList = new List<Element>();
            }
            if (elements == null || config == null)
            {
                return;
            }
            var target = config.PredefinedParameters?.ParameterSortMark?.InternalName;
            if (string.IsNullOrWhiteSpace(target))
            {
                target = config.ConfigurationParameter?.InternalName;
            }
            var excepted = new HashSet<ElementId>(exceptList.Where(e => e != null).Select(e => e.Id));
            var toNumber = new List<Element>();
            foreach (var element in elements.Where(e => e != null && !excepted.Contains(e.Id)).GroupBy(e => e.Id).Select(g => g.First()))
            {
                var parameter = string.IsNullOrWhiteSpace(target) ? null : element.LookupParameter(target);
                if (parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType.String)
                {
                    exceptList.Add(element);
                    continue;
                }
                toNumber.Add(element);
            }

            var compare = config.CompareParameters ?? new List<SMParameter>();
            var sort = config.SortParameters ?? new List<SMParameter>();
            var groups = toNumber
                .GroupBy(e => string.Join("\u001f", compare.Select(p => ReadValue(e, p.InternalName))))
                .ToList();

            IOrderedEnumerable<IGrouping<string, Element>> ordered = groups.OrderBy(g => 0);
            foreach (var p in sort)
            {
                var name = p.InternalName;
                ordered = p.Descending
                    ? ordered.ThenByDescending(g => ReadValue(g.First(), name), NaturalComparer.Instance)
                    : ordered.ThenBy(g => ReadValue(g.First(), name), NaturalComparer.Instance);
            }
            ordered = ordered.ThenBy(g => g.Key, NaturalComparer.Instance);

            int number = config.StartNumber;
            foreach (var group in ordered)
            {
                var mark = (config.Prefix ?? string.Empty)
                    + number.ToString(new string('0', Math.Max(1, config.Digits)), CultureInfo.InvariantCulture)
                    + (config.Suffix ?? string.Empty);
                foreach (var element in group)
                {
                    element.LookupParameter(target).Set(mark);
                }
                number++;
            }
        }

        /// <summary>
        /// The value of the element's parameter (its type's when the element has none) as text;
        /// lengths and other numbers to six decimals, so equal values read equal.
        /// </summary>
        private static string ReadValue(Element element, string parameterName)
        {
            if (string.IsNullOrWhiteSpace(parameterName))
            {
                return string.Empty;
            }
            var parameter = element.LookupParameter(parameterName)
                ?? element.Document?.GetElement(element.GetTypeId())?.LookupParameter(parameterName);
            if (parameter == null || !parameter.HasValue)
            {
                return string.Empty;
            }
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    return Math.Round(parameter.AsDouble(), 6).ToString("0.######", CultureInfo.InvariantCulture);
                case StorageType.Integer:
                    return parameter.AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.ElementId:
                    return parameter.AsElementId()?.IntegerValue.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
                default:
                    return parameter.AsString() ?? string.Empty;
            }
        }

        /// <summary>Numbers compare by value; other text in natural order ("A2" before "A10").</summary>
        private class NaturalComparer : IComparer<string>
        {
            public static readonly NaturalComparer Instance = new NaturalComparer();
            private static readonly AlphanumComparatorIvariantCultureInfo<string> Alphanum = new AlphanumComparatorIvariantCultureInfo<string>();

            public int Compare(string x, string y)
            {
                double a, b;
                if (double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                    && double.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
                {
                    return a.CompareTo(b);
                }
                return Alphanum.Compare(x, y);
            }
        }
    }
}
