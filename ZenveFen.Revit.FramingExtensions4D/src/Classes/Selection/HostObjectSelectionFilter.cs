/*
 * Selection filter that accepts an element when the frame-host predicate from GLOBAL_STATE,
 * fetched once at construction, accepts it, and rejects every reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public class HostObjectSelectionFilter : ISelectionFilter
    {
        private readonly Predicate<Element> _isValidFrameHost;
        public HostObjectSelectionFilter()
        {
            _isValidFrameHost = GLOBAL_STATE.IsValidFrameHostPredicate();
        }

        #region Implementation of ISelectionFilter
        public bool AllowElement(Element element)
        {
            return _isValidFrameHost(element);
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
        #endregion
    }
}
