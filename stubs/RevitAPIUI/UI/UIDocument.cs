// Stand-in for Autodesk.Revit.UI.UIDocument (Revit API): a document as the user interface shows it, with its selection.
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = Selections.GetValue(document, d => new Selection.Selection(d));
        }

        /// <summary>Stand-in: the user's selection is that of the document, whichever UIDocument reads it.</summary>
        private static readonly ConditionalWeakTable<Document, Selection.Selection> Selections = new ConditionalWeakTable<Document, Selection.Selection>();

        public Document Document { get; }

        public Selection.Selection Selection { get; }

        /// <summary>The view the user works in: the document's active view.</summary>
        public View ActiveView
        {
            get => Document.ActiveView;
            set
            {
                if (Application != null) Application.ActivateView(this, value);
                else Document.ActiveView = value;
            }
        }

        /// <summary>The session that shows the document; set once the session has it as its active document.</summary>
        public UIApplication Application { get; internal set; }

        /// <summary>Zooms the active view to the elements; the stand-in shows no view, so nothing moves.</summary>
        public void ShowElements(Element element) => ShowElements(new System.Collections.Generic.List<ElementId> { element.Id });

        public void ShowElements(System.Collections.Generic.ICollection<ElementId> elementIds)
        {
        }

        /// <summary>Redraws the active view; the stand-in shows none.</summary>
        public void RefreshActiveView()
        {
        }
    }
}
