/*
 * Chooses whether a schedule instance or a schedule view template serves as the template, each
 * tagged with a localization key and a default caption.
 */
using ZenveFen.Revit.WPFStyles.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    public enum ScheduleViewTemplateType
    {
        [LocalizationKey("globalCaptionScheduleInstanceViewTemplateType", "Schedule Instance", "")]
        ScheduleInstance = 0,
        [LocalizationKey("globalCaptionScheduleViewTemplateType", "Schedule View Template", "")]
        ScheduleViewTemplate = 1
    }
}
