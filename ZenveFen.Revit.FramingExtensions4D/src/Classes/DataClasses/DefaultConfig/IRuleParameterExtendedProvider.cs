/*
 * Describes a rule parameter with change notification. It has a tag, a group name, a display name,
 * a visibility flag, and the stud type it applies to.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using System.ComponentModel;
    using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

    public interface IRuleParameterExtendedProvider : INotifyPropertyChanged
    {
        string TAG { get; set; }

        string GroupName { get; set; }

        string DisplayName { get; set; }

        bool IsVisible { get; set; }

        StudType StudsType { get; set; }
    }
}
