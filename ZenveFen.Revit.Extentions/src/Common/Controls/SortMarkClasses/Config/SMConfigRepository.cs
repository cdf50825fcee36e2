/*
 * Scans a folder once, in the constructor, reads each matching file with the XML serializer, and
 * keeps the configurations whose category matches, each paired with its file path. Files are
 * visited in case-insensitive name order, so the list comes out in the same order on every run.
 * The parameterless constructor leaves the list empty and ConfigType at its default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Repository.Common;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The sort-mark configurations of a folder: its XML files that read as configurations of the
    /// category asked for (by the configuration's category, or else by its file name).
    /// </summary>
    public class SMConfigRepository
    {
        public SMConfigRepository()
        {
        }

        public SMConfigRepository(string folder, Category category, string searchPattern, bool includeSubfolders, bool skipUnreadable, SmConfigType configType)
        {
            ConfigType = configType;
            // A blank or missing folder gives an empty list, but ConfigType is still set.
            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
            {
                return;
            }
            // A blank pattern means *.xml.
            var files = Directory.GetFiles(folder, string.IsNullOrWhiteSpace(searchPattern) ? "*.xml" : searchPattern,
                includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            foreach (var file in files.OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                SMConfig config = null;
                try
                {
                    config = DeserializeSingleSmConfigurationFromPath(file);
                }
                catch
                {
                    // With skipUnreadable false, the first file that fails ends the constructor
                    // with that exception; with true, that file is passed over.
                    if (!skipUnreadable) throw;
                }
                if (config == null)
                {
                    continue;
                }
                // The configuration's own CategoryName wins, and only a blank one makes the name
                // come from the file name. A null category keeps every readable file, and case is
                // ignored, so "walls" matches "Walls".
                var categoryName = string.IsNullOrWhiteSpace(config.CategoryName) ? SMConfig.GetCategoryNameFromFileName(file) : config.CategoryName;
                if (category == null || string.Equals(categoryName, category.Name, StringComparison.OrdinalIgnoreCase))
                {
                    Configurations.Add(new DeserializedObjectFromFile<SMConfig>(config, file));
                }
            }
        }

        public SmConfigType ConfigType { get; }

        public List<DeserializedObjectFromFile<SMConfig>> Configurations { get; } = new List<DeserializedObjectFromFile<SMConfig>>();

        /// <summary>The configuration in the file; null when the file is missing or isn't one.</summary>
        public SMConfig DeserializeSingleSmConfigurationFromPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                return null;
            }
            // The as cast gives null when the file holds some other type, and the constructor then
            // skips it.
            return Serializer.DeserializeXml(typeof(SMConfig), path, true, true) as SMConfig;
        }
    }
}
