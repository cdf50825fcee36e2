/*
 * Accepts elements that pass StudSelectionFilter and whose stored StudInfo carries a StudUid
 * different from the element's own UniqueId.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class CopiedFrameElementFilter : StudSelectionFilter
    {
        public override bool AllowElement(Element element)
        {
            return base.AllowElement(element) && StudInfo.GetStudInfoFromElement(element).StudUid != element.UniqueId;
        }
    }
}
