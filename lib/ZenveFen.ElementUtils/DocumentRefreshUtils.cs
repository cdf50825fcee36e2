using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class DocumentRefreshUtils
    {
        public static void RegenerateDocument(Document doc)
        {
            doc.Regenerate();
        }
    }
}
