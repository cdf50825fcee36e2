// Stand-in for Autodesk.Revit.DB.ScheduleSheetInstance (Revit API): a schedule placed on a sheet, at its
// top-left point.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Create checks that it has a sheet and a schedule; setting Point gives the document an action
    /// that restores the previous point.
    /// </summary>
    public class ScheduleSheetInstance : Element
    {
        private XYZ _point = XYZ.Zero;

        public ElementId ScheduleId { get; private set; }

        public XYZ Point
        {
            get => _point;
            set
            {
                XYZ before = _point;
                Document?.RecordChange(() => _point = before);
                _point = value;
            }
        }

        public static ScheduleSheetInstance Create(Document document, ElementId viewSheetId, ElementId scheduleId, XYZ origin)
        {
            document.EnsureModifiable();
            if (!(document.GetElement(viewSheetId) is ViewSheet) || !(document.GetElement(scheduleId) is ViewSchedule))
                throw new Autodesk.Revit.Exceptions.ArgumentException("A schedule goes on a sheet.");
            var instance = new ScheduleSheetInstance { ScheduleId = scheduleId, OwnerViewId = viewSheetId, _point = origin };
            document.AddElement(instance);
            return instance;
        }
    }
}
