// Stand-in for Autodesk.Revit.DB.ViewSchedule (Revit API): a schedule view.
namespace Autodesk.Revit.DB
{
    public class ViewSchedule : View
    {
        public ViewSchedule()
        {
            ViewType = ViewType.Schedule;
            Category = new Category(BuiltInCategory.OST_Schedules);
        }
    }
}
