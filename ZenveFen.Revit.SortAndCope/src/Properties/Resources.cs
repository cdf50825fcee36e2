/*
 * Reads the strings of the embedded table by key, through one ResourceManager that all the
 * properties share and that is built on the first read.
 */
using System.Globalization;
using System.Resources;

namespace ZenveFen.Revit.SortAndCope.Properties
{
    /// <summary>
    /// The part's string table (Resources.resx, embedded as ZenveFen.Revit.SortAndCope.Properties.Resources).
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("ZenveFen.Revit.SortAndCope.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Left null, lookups use the thread's current UI culture; once set, every property reads
        /// its string in this culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>The registry key under which the last dialog values are kept.</summary>
        public static string SoftwareName => ResourceManager.GetString("SoftwareName", Culture);

        /// <summary>
        /// Null when the table has no entry under this key.
        /// </summary>
        public static string ApplicationData_ProductC6 => ResourceManager.GetString("ApplicationData_ProductC6", Culture);

        public static string ApplicationData_SubProductC6 => ResourceManager.GetString("ApplicationData_SubProductC6", Culture);
    }
}
