using System.IO;
using Autodesk.Revit.UI;

namespace ZenveFen.ElementExtentions
{
    /// <summary>
    /// Checks the names that the user gives to files (configurations, exports).
    /// </summary>
    public static class FileNameUtils
    {
        /// <summary>
        /// Whether the name can be a file name: not blank, and without the characters that file
        /// names can't hold. With showMessage a refused name is told to the user.
        /// </summary>
        public static bool IsFileNameValid(this string fileName, bool showMessage = false)
        {
            bool valid = !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
            if (!valid && showMessage)
            {
                TaskDialog.Show("File name", "\"" + fileName + "\" is not a valid file name.");
            }
            return valid;
        }

        /// <summary>
        /// The name with each character that file names can't hold replaced by '_'.
        /// </summary>
        public static string FixFileNameValid(string fileName)
        {
            return string.Join("_", (fileName ?? string.Empty).Split(Path.GetInvalidFileNameChars()));
        }
    }
}
