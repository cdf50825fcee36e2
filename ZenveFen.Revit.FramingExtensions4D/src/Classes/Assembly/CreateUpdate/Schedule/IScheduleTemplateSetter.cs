/*
 * Declares an operation that applies a template schedule view to a target schedule view.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    public interface IScheduleTemplateSetter
    {
        void Apply(ViewSchedule template, ViewSchedule schedule);
    }
}
