using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The ridge cripple studs above an opening's header (or sill) frame, where the frame's plates
    /// change slope.
    /// </summary>
    public class TopRidgeCrippleManager
    {
        public List<VerticalFrameSegment> CrippleRidges { get; set; } = new List<VerticalFrameSegment>();
    }
}
