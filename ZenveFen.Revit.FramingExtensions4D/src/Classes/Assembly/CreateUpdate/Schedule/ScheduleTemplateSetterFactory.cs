using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    /// <summary>
    /// The setter that puts a configured schedule template on an assembly schedule.
    /// </summary>
    public static class ScheduleTemplateSetterFactory
    {
        public static IScheduleTemplateSetter Create(Document doc, ViewSchedule template, bool countByFrameType)
        {
            return new ScheduleTemplateSetter();
        }

        /// <summary>
        /// A view template becomes the schedule's template; a schedule instance hands on the
        /// template that it uses. Without a template the schedule is left as it is.
        /// </summary>
        private class ScheduleTemplateSetter : IScheduleTemplateSetter
        {
            public void Apply(ViewSchedule template, ViewSchedule schedule)
            {
                if (template == null || schedule == null)
                {
                    return;
                }
                schedule.ViewTemplateId = template.IsTemplate ? template.Id : template.ViewTemplateId;
            }
        }
    }
}
