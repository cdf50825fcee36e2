using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementExtentions;
using ZenveFen.Global;

namespace ZenveFen.Revit.Extentions.BIDGUI.ElementViewController
{
    /// <summary>
    /// Isolates elements in the active view of a document, for the time being, and shows the view as
    /// it was again.
    /// </summary>
    public class ElementViewControl
    {
        private readonly DocumentContainer _docH;

        public ElementViewControl(DocumentContainer docH)
        {
            _docH = docH;
        }

        public FormDialogType FormDialogType { get; set; } = FormDialogType.Modal;

        /// <summary>The modeless window domain whose tasks run the isolating.</summary>
        public string ModelessDomainName { get; set; } = "";

        /// <summary>Whether isolating first shows again what an earlier isolating hid.</summary>
        public bool UnhideOnIsolate { get; set; } = true;

        /// <summary>Whether showing again ends only the temporary isolating, leaving elements hidden for good as they are.</summary>
        public bool UnhideCategoriesOnly { get; set; }

        /// <summary>Shows in the active view only the elements given.</summary>
        public void InitIsolateElements(List<Element> elements)
        {
            View view = _docH?.UiDoc?.ActiveView;
            if (view == null || elements == null) return;
            if (UnhideOnIsolate) UnhideHiddenElementsWithoutTask();
            view.IsolateElementsTemporary(elements.Where(e => e != null).Select(e => e.Id).ToList());
        }

        /// <summary>Ends the isolating in the active view at once.</summary>
        public void UnhideHiddenElementsWithoutTask()
        {
            View view = _docH?.UiDoc?.ActiveView;
            if (view != null && view.IsInTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate))
                view.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
        }

        /// <summary>Ends the isolating in the active view, as a task of the modeless window (run here at once).</summary>
        public void UnhideHiddenElementsWithTask() => UnhideHiddenElementsWithoutTask();
    }
}
