using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge
{
    /// <summary>
    /// Middle Stud block segment.
    /// </summary>
    public class MiddleStudBlockManager
    {
        /// <summary>
        /// Segment .
        /// </summary>
        public VerticalFrameSegment Segment { get; set; } = null!;
    }
}
