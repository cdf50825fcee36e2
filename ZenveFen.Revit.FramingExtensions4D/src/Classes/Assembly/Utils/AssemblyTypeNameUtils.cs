using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    /// <summary>
    /// Assembly type names: an assembly instance is renamed by setting its type name, and two
    /// assembly types in a document cannot share one.
    /// </summary>
    public static class AssemblyTypeNameUtils
    {
        /// <summary>
        /// True when no assembly type in the document has this name (compared exactly), so an
        /// assembly may be given it.
        /// </summary>
        public static bool IsAssemblyTypeNameUnocuppied(this Document doc, string name)
        {
            return !new FilteredElementCollector(doc)
                .OfClass(typeof(AssemblyType))
                .Any(type => type.Name == name);
        }
    }
}
