/*
 * Shows an open-file dialog filtered to Revit project and template files, seeded from an existing
 * path, and returns the chosen file's path.
 */
using System.IO;
using System.Windows.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public static class xxUtils
    {
        /// <summary>
        /// Lets the user pick a Revit file, starting where the current one is; null when cancelled.
        /// </summary>
        public static string BrowseForFile(string currentPath)
        {
            using (var dialog = new OpenFileDialog { Filter = "Revit files (*.rvt;*.rte)|*.rvt;*.rte|All files (*.*)|*.*", CheckFileExists = true })
            {
                if (!string.IsNullOrEmpty(currentPath))
                {
                    var directory = Path.GetDirectoryName(currentPath);
                    // A bare file name gives an empty directory, which fails this check, so the
                    // dialog keeps its own start folder but still prefills the name.
                    if (Directory.Exists(directory))
                        dialog.InitialDirectory = directory;
                    dialog.FileName = Path.GetFileName(currentPath);
                }
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }
    }
}
