using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The extra offsets of sheathing from the edges of openings: the sheathing stops this far
    /// short of (or, negative, runs this far past) each edge.
    /// </summary>
    public class SheathingOpeningOffset : UiGroupCaption
    {
        public OpeningOffsets Offset { get; set; } = new OpeningOffsets();

        public bool HasLeftRightOffset() => Offset != null && (Offset.LeftOffset != 0 || Offset.RightOffset != 0);
    }
}
