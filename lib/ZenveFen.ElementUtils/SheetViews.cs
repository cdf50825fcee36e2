using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Places views on sheets.
    /// </summary>
    public static class SheetViews
    {
        /// <summary>Places the view on the sheet, its box centred at the point.</summary>
        public static Viewport CreateViewInSheet(this ViewSheet sheet, View view, UV point)
        {
            return Viewport.Create(sheet.Document, sheet.Id, view.Id, new XYZ(point.U, point.V, 0));
        }
    }
}
