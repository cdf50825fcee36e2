using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    /// <summary>
    /// A segment of the top profile on the right of the frame's highest point.
    /// </summary>
    public class RightTopProfileSegment : TopProfileSegment
    {
        public RightTopProfileSegment()
        {
        }

        public RightTopProfileSegment(Curve curve, int number, FrameSide side) : base(curve, number, side)
        {
        }
    }
}
