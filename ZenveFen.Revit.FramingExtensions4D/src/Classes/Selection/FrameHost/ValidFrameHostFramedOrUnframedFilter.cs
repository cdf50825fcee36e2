/*
 * Lets a pick accept only elements whose category id is in the tool's built-in category list, read
 * once from GLOBAL_STATE at construction, and rejects every reference.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost
{
    public class ValidFrameHostFramedOrUnframedFilter : ISelectionFilter
    {
        private readonly List<int> _builtinCategoriesOfToolInt;

        public ValidFrameHostFramedOrUnframedFilter()
        {
            _builtinCategoriesOfToolInt = GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(true);
        }

        public bool AllowElement(Element element)
        {
            // A null element is rejected, and so is an element whose Category is null: reading its
            // Id throws, and the catch returns false.
            try
            {
                if (element != null)
                {
                    return _builtinCategoriesOfToolInt.Contains(element.Category.Id.IntegerValue);
                }
            }
            catch
            {
            }

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
