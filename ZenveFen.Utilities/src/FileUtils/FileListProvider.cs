using System;
using System.IO;

namespace ZenveFen.Utilities.FileUtils
{
    /// <summary>
    /// Lists the files of a folder.
    /// </summary>
    public static class FileListProvider
    {
        /// <summary>
        /// The files of the folder that match the pattern (as Directory.GetFiles reads it); an
        /// empty list when the folder is missing.
        /// </summary>
        public static string[] GetFilesFiltered(string path, string searchPattern, SearchOption searchOption)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return Array.Empty<string>();
            }

            return Directory.GetFiles(path, searchPattern, searchOption);
        }
    }
}
