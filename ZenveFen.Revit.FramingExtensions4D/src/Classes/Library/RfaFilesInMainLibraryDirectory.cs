using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Library
{
    /// <summary>The family files (*.rfa) of the main library folder and its subfolders.</summary>
    public class RfaFilesInMainLibraryDirectory
    {
        private readonly string _directory;

        public RfaFilesInMainLibraryDirectory(string directory)
        {
            _directory = directory;
        }

        /// <summary>
        /// Loads the type of the family from the family's file where the family's type catalog
        /// (the .txt file beside it) lists the type; null when there is no such file or type.
        /// </summary>
        public FamilySymbol LoadTypeByNameInTxtFile(Document doc, string familyName, string typeName)
        {
            if (string.IsNullOrEmpty(_directory) || !Directory.Exists(_directory))
            {
                return null;
            }
            string rfa = Directory.GetFiles(_directory, familyName + ".rfa", SearchOption.AllDirectories).FirstOrDefault();
            if (rfa == null)
            {
                return null;
            }
            string catalog = Path.ChangeExtension(rfa, ".txt");
            if (!File.Exists(catalog) || !File.ReadLines(catalog).Skip(1).Any(x => x.Split(',')[0].Trim() == typeName))
            {
                return null;
            }
            return doc.LoadFamilySymbol(rfa, typeName, out FamilySymbol symbol) ? symbol : null;
        }
    }
}
