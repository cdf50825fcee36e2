using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// A segment of the top profile on the left of the frame's highest point.
    /// </summary>
    public class LeftTopProfileSegment : TopProfileSegment
    {
        public LeftTopProfileSegment()
        {
        }

        public LeftTopProfileSegment(Curve curve, int number, FrameSide side) : base(curve, number, side)
        {
        }
    }
}
