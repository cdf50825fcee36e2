/*
 * Recognizes generic-model assemblies that hold a framing-assembly family instance and wraps them
 * for the multi-host assembly code. GenericStackAssembly runs each assembly through
 * GenericStackAssemblySelectionFilter. An accepted assembly becomes a
 * MultiHostAssemblyInstanceInfo with no walls or frames yet, and a rejected one gives null.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.ElementUtils;
using ZenveFen.ElementExtentions;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.GenericModelStackAssembly
{
    public class GenericStackAssembly
    {
        private ISelectionFilter _genericAssemblyFilter;

        public GenericStackAssembly()
        {
            _genericAssemblyFilter = new GenericStackAssemblySelectionFilter();
        }

        /// <summary>
        /// Returns a new filter on each call instead of the stored field; both act the same because
        /// the filter keeps no state.
        /// </summary>
        public ISelectionFilter GetFilter()
        {
            return new GenericStackAssemblySelectionFilter();
        }

        public MultiHostAssemblyInstanceInfo MakeFramingAssemblyFromGenericAssembly(AssemblyInstance assemblyInstance)
        {
            if (_genericAssemblyFilter.AllowElement(assemblyInstance))
            {
                // The wall-and-frame list starts empty, so no hosts or frames are attached here.
                return new MultiHostAssemblyInstanceInfo(assemblyInstance, new System.Collections.Generic.List<WallAndFrames>());
            }
            // Null marks a rejected element, so callers must check for it.
            return null;
        }
    }

    /// <summary>
    /// Accepts only generic-model assemblies that contain a generic-model family instance whose
    /// family name is "framing assembly", compared case-insensitively.
    /// </summary>
    public class GenericStackAssemblySelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            var assInst = elem as AssemblyInstance;

            // The null-conditional makes any element that is not an assembly compare false, so it
            // is rejected.
            if (assInst?.NamingCategoryId.GetBuiltInCategory() == BuiltInCategory.OST_GenericModel)
            {
                var m = AssemblyUtils.GetMembers(assInst);

                // Members that are not family instances, or that lack a symbol or family name,
                // give null and never match.
                if (m.Any(x=>x.IsElementOfCategory(BuiltInCategory.OST_GenericModel)
                && ((x as FamilyInstance)?.Symbol?.FamilyName?.ToLower()== "framing assembly")))
                {
                    return true;
                }
            }
            return false;
        }       

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Returning false here stops picking by reference, so only whole elements can be
            // selected.
            return false;
        }
    }
}
