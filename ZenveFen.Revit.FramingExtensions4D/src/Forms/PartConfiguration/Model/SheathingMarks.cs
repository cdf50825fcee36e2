using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The marks that the sheets of a layer get; none set, the sheets take the marks of the marking
    /// configuration.
    /// </summary>
    public class SheathingMarks : UiGroupCaption
    {
        public StudMarkParameters MarkParameters { get; set; }
    }
}
