using System;
using System.IO;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.Utilities
{
    /// <summary>
    /// Where the installed family and configuration library of a product is: its folder, and in
    /// it the "Metric" or "Imperial" folder for a unit system.
    /// </summary>
    public static class LibraryUtilities
    {
        public const string MetricFolderName = "Metric";
        public const string ImperialFolderName = "Imperial";

        /// <summary>
        /// The library folder that the installation names (environment variables expanded, no
        /// trailing separator); "" for none.
        /// </summary>
        public static string GetInstalledLibraryLocation(string libraryLocation)
        {
            if (string.IsNullOrWhiteSpace(libraryLocation))
            {
                return string.Empty;
            }

            return Environment.ExpandEnvironmentVariables(libraryLocation.Trim())
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        /// <summary>
        /// The folder of the unit system in the library: "Imperial" for imperial units,
        /// "Metric" for any other; with createIfMissing it is made when it does not exist.
        /// </summary>
        public static string GetLibraryLocation(DisplayUnit displayUnit, string installedLibraryLocation, bool createIfMissing)
        {
            string folder = Path.Combine(installedLibraryLocation ?? string.Empty,
                displayUnit == DisplayUnit.IMPERIAL ? ImperialFolderName : MetricFolderName);
            if (createIfMissing && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            return folder;
        }
    }
}
