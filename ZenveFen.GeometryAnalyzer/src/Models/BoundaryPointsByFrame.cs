using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// The corner points of an element, measured in its frame: the bottom and top left, right and
    /// centre points in model coordinates (BLP ... TCP), the same points measured from the frame's
    /// bounding planes (BLPbyFrameBP ... TCPbyFrameBP), which the WUP exporter names BottomLeft ...
    /// TopCenter.
    /// </summary>
    public class BoundaryPointsByFrame : BoundaryPoints
    {
        public XYZ BLPbyFrameBP { get; set; }

        public XYZ BRPbyFrameBP { get; set; }

        public XYZ BCPbyFrameBP { get; set; }

        public XYZ TLPbyFrameBP { get; set; }

        public XYZ TRPbyFrameBP { get; set; }

        public XYZ TCPbyFrameBP { get; set; }

        public XYZ BottomLeft { get => BLPbyFrameBP; set => BLPbyFrameBP = value; }

        public XYZ BottomRight { get => BRPbyFrameBP; set => BRPbyFrameBP = value; }

        public XYZ BottomCenter { get => BCPbyFrameBP; set => BCPbyFrameBP = value; }

        public XYZ TopLeft { get => TLPbyFrameBP; set => TLPbyFrameBP = value; }

        public XYZ TopRight { get => TRPbyFrameBP; set => TRPbyFrameBP = value; }

        public XYZ TopCenter { get => TCPbyFrameBP; set => TCPbyFrameBP = value; }
    }
}
