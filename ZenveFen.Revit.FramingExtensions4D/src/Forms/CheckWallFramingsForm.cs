using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The window that lists a document's wall framings for checking, which framing refreshes when it is open.
    /// </summary>
    public static class CheckWallFramingsForm
    {
        /// <summary>
        /// Reloads the open check window from the document; nothing in the project opens such a window, so there is
        /// none to reload.
        /// </summary>
        public static void RefreshWallframingsForm(Document doc)
        {
        }
    }
}
