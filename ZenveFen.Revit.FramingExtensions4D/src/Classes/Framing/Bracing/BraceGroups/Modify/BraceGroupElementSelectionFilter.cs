/*
 * Revit selection filter that accepts an element only when the wrapped stud filter accepts it and
 * the element's frame holds a bracing group containing that element's UniqueId. References are
 * never accepted, so picking works on whole elements only.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Modify {
    public class BraceGroupElementSelectionFilter : ISelectionFilter {
        private readonly ISelectionFilter _studFilter;

        public BraceGroupElementSelectionFilter(ISelectionFilter studFilter) {
            _studFilter = studFilter;
        }

        #region Implementation of ISelectionFilter

        public bool AllowElement(Element elem) {
            if (_studFilter.AllowElement(elem)) {
                // Any exception during the frame lookup or group search rejects the element
                // instead of interrupting the pick.
                try {
                    var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem, null);
                    if (frame != null && frame.CommonWallFrameInfo != null) {
                        if (frame.SearchBracingGroupBeams(elem.UniqueId) != null) {
                            return true;
                        }
                    }
                } catch {
                    // ignored
                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position) {
            return false;
        }

        #endregion
    }
}
