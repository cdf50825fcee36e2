/*
 * Narrows a FrameHostStudSelectionFilter to curve-based elements. An element passes only if the
 * wrapped filter accepts it and it is curve-based. References are always rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using ZenveFen.Geometry;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements
{
    public class CurveBasedFrameElementOfCurrentTool : ISelectionFilter
    {
        /// <summary>
        /// Built once per filter instance with a null argument, which is handed unchanged to the
        /// wrapped filter.
        /// </summary>
        readonly FrameHostStudSelectionFilter _currentToolFrameElement = new FrameHostStudSelectionFilter(null);

        public bool AllowElement(Element elem)
        {
            return _currentToolFrameElement.AllowElement(elem) && elem.IsElementCurveBased();
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
