using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Family types loaded from the library's family files.
    /// </summary>
    public static class FamilyLoaderUtilities
    {
        /// <summary>
        /// The type of that name of the family that the file holds (the family named after the
        /// file): the one the document has already, else loaded from the file; null when it can't
        /// be had. The result tells which. With showMessage a missing file or a failed load is told
        /// to the user in a message box with the caption.
        /// </summary>
        public static FamilySymbol LoadFamilySymbol(Document doc, string filePath, string symbolName, bool showMessage, ref LoadFamilyResult result,
            string caption)
        {
            var familyName = Path.GetFileNameWithoutExtension(filePath);
            var symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.Name == symbolName && s.FamilyName == familyName);
            if (symbol != null)
            {
                result = LoadFamilyResult.AlreadyLoaded;
                return symbol;
            }
            if (!File.Exists(filePath))
            {
                result = LoadFamilyResult.FileNotFound;
                if (showMessage)
                {
                    MessageBox.Show(filePath, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return null;
            }
            if (doc.LoadFamilySymbol(filePath, symbolName, out symbol) && symbol != null)
            {
                result = LoadFamilyResult.Loaded;
                return symbol;
            }
            result = LoadFamilyResult.Failed;
            if (showMessage)
            {
                MessageBox.Show(filePath, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return null;
        }
    }
}
