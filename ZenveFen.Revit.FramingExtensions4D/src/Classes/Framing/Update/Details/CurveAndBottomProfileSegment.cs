using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details
{
    /// <summary>The inner line of a bottom plate segment (or of a bottom pad segment) with the segment.</summary>
    public class CurveAndBottomProfileSegment : CurveAndSegmentBase
    {
        public CurveAndBottomProfileSegment(Curve c, BottomProfileSegment seg)
        {
            C = c;
            Seg = seg;
        }

        public BottomProfileSegment Seg { get; set; }
    }
}
