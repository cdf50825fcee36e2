/*
 * Holds a settable Revit application so static code can reach the active document. Document is
 * read through ActiveUIDocument on every access.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingDimensioning.Debugging
{
    public static class DebuggingHelper
    {
        public static UIApplication UIApplication { get; set; }

        public static Document Document => UIApplication.ActiveUIDocument.Document;
    }
}
