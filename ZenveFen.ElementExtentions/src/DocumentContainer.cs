using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;

namespace ZenveFen.ElementExtentions
{
    /// <summary>
    /// Holds the running application and gives its active document, as the user interface sees it
    /// and as a database document.
    /// </summary>
    public class DocumentContainer
    {
        public DocumentContainer(UIApplication uiApp)
        {
            UiApp = uiApp;
        }

        /// <summary>
        /// With withLinkedDocuments, AllDocumentsInfo gives the loaded linked models too.
        /// </summary>
        public DocumentContainer(UIApplication uiApp, bool withLinkedDocuments) : this(uiApp)
        {
            WithLinkedDocuments = withLinkedDocuments;
        }

        public bool WithLinkedDocuments { get; }

        /// <summary>
        /// The active document, and (when asked for) each loaded linked model placed in it, with its placement.
        /// </summary>
        public IEnumerable<DocumentInfo> AllDocumentsInfo
        {
            get
            {
                yield return new DocumentInfo(Doc, Transform.Identity);
                if (!WithLinkedDocuments)
                {
                    yield break;
                }

                foreach (RevitLinkInstance link in new FilteredElementCollector(Doc).OfClass(typeof(RevitLinkInstance)))
                {
                    if (link.GetLinkDocument() != null)
                    {
                        yield return new DocumentInfo(link.GetLinkDocument(), link.GetTransform());
                    }
                }
            }
        }

        public void RegenerateDocument()
        {
            Doc.Regenerate();
        }

        private SubTransaction _subTransaction;

        /// <summary>Starts a sub-transaction in the document (the active one when none is given).</summary>
        public void StartSubTransaction(Document doc = null)
        {
            _subTransaction = new SubTransaction(doc ?? Doc);
            _subTransaction.Start();
        }

        /// <summary>
        /// Ends the sub-transaction that StartSubTransaction started: commits it, or rolls it back
        /// when commit is false; then regenerates the document when asked.
        /// </summary>
        public void CommitSubTransaction(bool commit = true, bool regenerate = false)
        {
            if (_subTransaction == null)
            {
                return;
            }
            if (commit)
            {
                _subTransaction.Commit();
            }
            else
            {
                _subTransaction.RollBack();
            }
            _subTransaction = null;
            if (regenerate)
            {
                RegenerateDocument();
            }
        }

        public UIApplication UiApp { get; private set; }

        public UIDocument UiDoc => UiApp?.ActiveUIDocument;

        public Document Doc => UiDoc?.Document;

        public UIDocument ActiveUiDocument => UiDoc;

        public Document CurrentProjectDocument => Doc;

        /// <summary>The file of the active document; empty when it was never saved.</summary>
        public string CurrentProjectPath => Doc?.PathName ?? string.Empty;

        /// <summary>The folder of the active document's file.</summary>
        public string CurrentProjectDirectory => Path.GetDirectoryName(CurrentProjectPath);

        /// <summary>The active document's file name without its extension, or its title when it was never saved.</summary>
        public string CurrentProjectFileNameWithoutExtension =>
            string.IsNullOrEmpty(CurrentProjectPath) ? Doc?.Title : Path.GetFileNameWithoutExtension(CurrentProjectPath);

        /// <summary>The name in the active document's project information.</summary>
        public string ProjectInformationName => Doc?.ProjectInformation?.Name ?? string.Empty;

        /// <summary>The unit system (metric or imperial) of the active document.</summary>
        public DisplayUnit DisplayUnitSystem => Doc.DisplayUnitSystem;

        /// <summary>Regenerates the active document, then redraws its active view.</summary>
        public void RegenerateWithRefreshActiveView()
        {
            UiDoc.RegenerateWithRefreshActiveView();
        }

        /// <summary>Redraws the active view of the active document.</summary>
        public void RefreshActiveView()
        {
            UiDoc?.RefreshActiveView();
        }

        /// <summary>
        /// The number in the active document's project information; empty when there is no
        /// document.
        /// </summary>
        public string GetProjectNumber()
        {
            return CurrentProjectDocument?.ProjectInformation.Number ?? string.Empty;
        }
    }
}
