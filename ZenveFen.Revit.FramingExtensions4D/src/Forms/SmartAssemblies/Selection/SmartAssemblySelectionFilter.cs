/*
 * Decides which elements a Revit pick may take: assemblies that hold smart assembly data in
 * extensible storage, and, with the constructor flag, members of such an assembly, judged by their
 * assembly's data.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Selection
{
    /// <summary>
    /// Lets pick the assemblies that carry smart assemblies data; with the flag, also the members
    /// of such an assembly.
    /// </summary>
    public class SmartAssemblySelectionFilter : ISelectionFilter
    {
        private readonly bool _allowAssemblyNestedElements;

        public SmartAssemblySelectionFilter(bool allowAssemblyNestedElements)
        {
            _allowAssemblyNestedElements = allowAssemblyNestedElements;
        }

        public bool AllowElement(Element elem)
        {
            // A null element or one without a category is refused before any category test.
            if (elem?.Category == null)
                return false;
            if (elem.IsElementOfCategory(BuiltInCategory.OST_Assemblies))
                return HasSmartAssemblyData(elem);
            // A member is accepted only when its own assembly has the data, and elements outside
            // any assembly are refused.
            if (_allowAssemblyNestedElements && elem.AssemblyInstanceId != ElementId.InvalidElementId)
                return HasSmartAssemblyData(elem.Document.GetElement(elem.AssemblyInstanceId));
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // References are not filtered, so the choice rests on AllowElement alone.
            return true;
        }

        private static bool HasSmartAssemblyData(Element assembly)
        {
            var schema = AssemblyPersistance.GetSchema();
            // When GetSchema gives null, no element can carry the data, so every assembly is
            // refused.
            if (assembly == null || schema == null)
                return false;
            var entity = assembly.GetEntity(schema);
            return entity != null && entity.IsValid();
        }
    }
}
