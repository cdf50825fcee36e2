using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Views: their names and the elements that stand for them in other views.
    /// </summary>
    public static class ViewExtensions
    {
        /// <summary>The name of the view (of a sheet: its name, not its number).</summary>
        public static string GetViewName(View view)
        {
            return view.Name;
        }

        /// <summary>
        /// The viewer of the view: the element of the same name that shows its crop box in other
        /// views and moves and turns it; null when the view has none.
        /// </summary>
        public static Element GetViewer(this View view)
        {
            return new FilteredElementCollector(view.Document).WhereElementIsNotElementType().ToElements()
                .FirstOrDefault(x => !(x is View) && x.Id != view.Id && x.Name == view.Name);
        }
    }
}
