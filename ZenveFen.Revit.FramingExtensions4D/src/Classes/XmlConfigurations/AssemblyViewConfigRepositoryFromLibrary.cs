/*
 * Points the base assembly view configuration repository, for the given Revit document, at the
 * "Shop Drawing Configurations" folder under the component library path and its unit-type
 * subfolder.
 */
using Autodesk.Revit.DB;
using System.IO;
using ZenveFen.Utilities.AppDomainUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public class AssemblyViewConfigRepositoryFromLibrary : AssemblyViewConfigRepository
    {
        public AssemblyViewConfigRepositoryFromLibrary(Document doc) :
            base(Path.Combine(ConfigAppDomain.GetComponentLibaryPath(), ConfigAppDomain.GetComponentLibraryUnitType(), "Shop Drawing Configurations"), doc, false)
        {

        }


    }
}
