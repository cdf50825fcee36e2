/*
 * Exposes a selection filter for framed host objects that passes every AllowElement and
 * AllowReference call to an inner FramedHostObejctSelectionFilter, which the constructor builds
 * once. The constructor's three optional arguments configure that inner filter: whether to skip
 * the framed-host check, which element ids to exclude, and whether parts are checked for a frame.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost
{
    public class FramedHostObjectSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _filter;

        public FramedHostObjectSelectionFilter(
            bool skipFramedHostChecking = false,
            IEnumerable<ElementId> excludeIDs = null,
            bool checkPartsForFrame = false)
        {
            _filter = new FramedHostObejctSelectionFilter(skipFramedHostChecking)
                          {
                              ExcludeIDs = excludeIDs,
                              CheckParts = checkPartsForFrame
                          };
        }

        public bool AllowElement(Element element)
        {
            return _filter.AllowElement(element);
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return _filter.AllowReference(refer, point);
        }
    }
}
