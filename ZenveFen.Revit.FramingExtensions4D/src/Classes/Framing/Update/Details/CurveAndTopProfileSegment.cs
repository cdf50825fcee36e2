using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Details
{
    /// <summary>The inner line of a top plate segment (or of a top cover segment) with the segment.</summary>
    public class CurveAndTopProfileSegment : CurveAndSegmentBase
    {
        public CurveAndTopProfileSegment(Curve c, TopProfileSegment seg)
        {
            C = c;
            Seg = seg;
        }

        public TopProfileSegment Seg { get; set; }
    }
}
