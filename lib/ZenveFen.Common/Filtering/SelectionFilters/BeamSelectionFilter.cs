using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Common.Filtering.SelectionFilters
{
    /// <summary>
    /// Lets the user pick the family instances of the categories and the structural material that
    /// also pass the check given (none: all do); no reference (face, edge, point) is allowed.
    /// </summary>
    public class BeamSelectionFilter : ISelectionFilter
    {
        private readonly List<BuiltInCategory> _categories;
        private readonly StructuralMaterialType _material;
        private readonly Func<Element, bool> _check;

        public BeamSelectionFilter(List<BuiltInCategory> categories, StructuralMaterialType material, Func<Element, bool> check)
        {
            _categories = categories ?? new List<BuiltInCategory>();
            _material = material;
            _check = check;
        }

        public bool AllowElement(Element elem)
        {
            return elem is FamilyInstance instance && instance.Category != null
                && _categories.Contains((BuiltInCategory)instance.Category.Id.IntegerValue)
                && instance.StructuralMaterialType == _material
                && (_check == null || _check(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
