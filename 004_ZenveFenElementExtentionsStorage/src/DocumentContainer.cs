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

        public UIApplication UiApp { get; private set; }

        public UIDocument UiDoc => UiApp?.ActiveUIDocument;

        public Document Doc => UiDoc?.Document;

        public UIDocument ActiveUiDocument => UiDoc;

        public Document CurrentProjectDocument => Doc;

        /// <summary>The unit system (metric or imperial) of the active document.</summary>
        public DisplayUnit DisplayUnitSystem => Doc.DisplayUnitSystem;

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
