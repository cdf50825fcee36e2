/*
 * Decides which elements may be picked as openings. The element needs a category that the opening
 * settings accept, and while the joined flag is on its "Joined Opening" parameter must be blank. A
 * family instance then passes only through checks on its host, while an Opening element passes
 * with no host check; references are never accepted.
 */
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Settings;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public class OpeningSelectionFilter : ISelectionFilter
    {
        private readonly bool _checkHost = true;
        /// <summary>
        /// Public and true by default, so a caller must set it false before joined openings can be
        /// picked.
        /// </summary>
        public bool DontAllowJoinedOpeninings = true;
        public OpeningSelectionFilter()
        {

        }

        public bool AllowElement(Element element)
        {
            
            
            if (element != null)
            {
                if (element.Category == null)
                {
                    return false;
                }
                if (GlobalOpeningSettings.IsValidOpeningCategory(element))
                {
                    // A missing or whitespace-only value counts as not joined.
                    if (DontAllowJoinedOpeninings && !string.IsNullOrWhiteSpace(element.GetParameterValueString("Joined Opening")))
                    {
                        return false;
                    }
                    if (element is FamilyInstance)
                    {
                        FamilyInstance fi = element as FamilyInstance;
                        if (!_checkHost)
                        {
                            return true;
                        }
                        // The host must exist, belong to one of the tool's built-in categories and
                        // carry frame info; a family instance that fails any of these falls
                        // through to the final false.
                        if (fi.Host != null && GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(false).Contains(fi.Host.Category.Id.IntegerValue))
                        {
                            return fi.Host.HasFrameInfo();
                        }
                    }
                    else if (element is Opening)
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

    }
}
