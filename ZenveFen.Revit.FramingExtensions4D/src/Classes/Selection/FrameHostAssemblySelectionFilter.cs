/*
 * Lets a Revit pick accept only assembly instances that contain at least one member the host
 * object filter accepts; every other element and every reference pick is rejected.
 */
using Autodesk.Revit.UI.Selection;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public class FrameHostAssemblySelectionFilter : ISelectionFilter
    {
        private HostObjectSelectionFilter _frameHostFilter = new HostObjectSelectionFilter();
        public FrameHostAssemblySelectionFilter()
        {

        }
        public bool AllowElement(Element element)
        {
            if (element is AssemblyInstance assembly)
            {
                // Any stops at the first accepted member, so an assembly with no members is
                // rejected.
                return assembly.GetMembers().Any(x => _frameHostFilter.AllowElement(x));
            }
            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }

    }
}
