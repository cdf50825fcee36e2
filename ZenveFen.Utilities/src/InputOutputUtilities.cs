using System.IO;

namespace ZenveFen.Utilities
{
    /// <summary>
    /// File and folder operations used by the tools.
    /// </summary>
    public static class InputOutputUtilities
    {
        public static bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public static bool FileExists(this string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// True when the full path is short enough for the file system (under 260 characters). A
        /// longer path is refused with PathTooLongException, or, with ignoreFilesOverLength, gives
        /// false so that the caller skips the file.
        /// </summary>
        public static bool CheckFilePathLength(this string path, bool ignoreFilesOverLength = false)
        {
            if (path != null && path.Length < MaxPathLength)
            {
                return true;
            }
            if (ignoreFilesOverLength)
            {
                return false;
            }
            throw new PathTooLongException(path);
        }

        private const int MaxPathLength = 260;

        /// <summary>
        /// Creates the folder; when one of that name exists, the first free name with "_1", "_2"...
        /// added, which path is set to. False when the folder can't be made.
        /// </summary>
        public static bool CreateDirectoryWithNumber(ref string path)
        {
            try
            {
                string candidate = path;
                for (int number = 1; Directory.Exists(candidate); number++)
                {
                    candidate = path + "_" + number;
                }
                Directory.CreateDirectory(candidate);
                path = candidate;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True when a file can be written in the folder (a probe file is written and deleted).
        /// </summary>
        public static bool CheckWritePermissionsInApplicationDataFolder(this string folder)
        {
            try
            {
                string probe = Path.Combine(folder, Path.GetRandomFileName());
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the folder with any missing parent folders; an existing folder is left as it is.
        /// </summary>
        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Deletes the file if it exists; a read-only file is made writable first.
        /// </summary>
        public static void DeleteFile(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            File.SetAttributes(path, FileAttributes.Normal);
            File.Delete(path);
        }

        /// <summary>Deletes the folder with all it holds; a missing folder is passed over.</summary>
        public static void DeleteDirectory(string path)
        {
            if (!string.IsNullOrWhiteSpace(path) && System.IO.Directory.Exists(path))
            {
                System.IO.Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// Moves the folder, with all it holds, to the new path (a rename when both share a parent);
        /// a missing source folder is passed over.
        /// </summary>
        public static void RenameDirectory(string sourcePath, string destinationPath)
        {
            if (!string.IsNullOrWhiteSpace(sourcePath) && Directory.Exists(sourcePath))
            {
                Directory.Move(sourcePath, destinationPath);
            }
        }

        /// <summary>
        /// Copies the files of the source folder that match the pattern, with those of its
        /// subfolders, into the same places under the destination, making the folders needed. An
        /// existing file is replaced only with overwrite.
        /// </summary>
        public static void CopyDirectoryAndSubDirectories(string sourcePath, string destinationPath, bool overwrite, string searchPattern)
        {
            if (!System.IO.Directory.Exists(sourcePath)) return;
            System.IO.Directory.CreateDirectory(destinationPath);
            foreach (string file in System.IO.Directory.GetFiles(sourcePath, searchPattern, System.IO.SearchOption.AllDirectories))
            {
                string target = System.IO.Path.Combine(destinationPath, file.Substring(sourcePath.Length).TrimStart(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar));
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                if (overwrite || !System.IO.File.Exists(target))
                {
                    System.IO.File.Copy(file, target, overwrite);
                }
            }
        }
    }
}
