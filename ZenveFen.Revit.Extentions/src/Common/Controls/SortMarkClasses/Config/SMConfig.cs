using System.Collections.Generic;
using System.IO;

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// A sort-mark configuration, read from its XML file: the elements of its category that have
    /// equal values of the compared parameters are identical and share a number; the groups are
    /// numbered in the order of the sort parameters, from the start number, with the prefix,
    /// suffix and digits given, into the sort-mark parameter.
    /// </summary>
    public class SMConfig
    {
        public string ConfigurationName { get; set; } = string.Empty;

        public string ConfigurationGUID { get; set; } = string.Empty;

        /// <summary>The name of the category the configuration numbers (e.g. "Structural Framing").</summary>
        public string CategoryName { get; set; } = string.Empty;

        /// <summary>The parameter the configuration names for its numbers.</summary>
        public SMParameter ConfigurationParameter { get; set; } = new SMParameter();

        public SMPredefinedParameters PredefinedParameters { get; set; } = new SMPredefinedParameters();

        /// <summary>The parameters whose values make elements identical.</summary>
        public List<SMParameter> CompareParameters { get; set; } = new List<SMParameter>();

        /// <summary>The parameters the groups are numbered in the order of, the first one first.</summary>
        public List<SMParameter> SortParameters { get; set; } = new List<SMParameter>();

        public string Prefix { get; set; } = string.Empty;

        public string Suffix { get; set; } = string.Empty;

        public int StartNumber { get; set; } = 1;

        /// <summary>Numbers are padded with leading zeros to this many digits.</summary>
        public int Digits { get; set; }

        /// <summary>
        /// The parameter named by a configuration file's name, "...SMConfig-[category]-[parameter]"
        /// with an optional "-[variant]" after it: "...SMConfig-Parts-FM SortMark.xml" numbers
        /// "FM SortMark". Empty when the name has no parameter part.
        /// </summary>
        public static string GetParameterNameFormFileNameWAllPlus(string path)
        {
            var parts = SplitFileName(path);
            return parts.Length > 2 ? parts[2].Trim() : string.Empty;
        }

        /// <summary>The category part of a configuration file's name; empty when it has none.</summary>
        public static string GetCategoryNameFromFileName(string path)
        {
            var parts = SplitFileName(path);
            return parts.Length > 1 ? parts[1].Trim() : string.Empty;
        }

        private static string[] SplitFileName(string path)
        {
            var name = Path.GetFileNameWithoutExtension(path ?? string.Empty);
            var start = name.LastIndexOf("SMConfig", System.StringComparison.Ordinal);
            return (start >= 0 ? name.Substring(start) : name).Split('-');
        }
    }
}
