using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// The corner points of an element, measured in its frame: the bottom and top left, right and
    /// centre points in model coordinates (BLP ... TCP), the same points measured from the frame's
    /// bounding planes (BLPbyFrameBP ... TCPbyFrameBP), and the corners of a part's outline as the
    /// exporters place them (BottomLeft ... TopCenter).
    /// </summary>
    public class BoundaryPointsByFrame : BoundaryPoints
    {
        public XYZ BLPbyFrameBP { get; set; }

        public XYZ BRPbyFrameBP { get; set; }

        public XYZ BCPbyFrameBP { get; set; }

        public XYZ TLPbyFrameBP { get; set; }

        public XYZ TRPbyFrameBP { get; set; }

        public XYZ TCPbyFrameBP { get; set; }

        public XYZ BottomLeft { get; set; }

        public XYZ BottomRight { get; set; }

        public XYZ BottomCenter { get; set; }

        public XYZ TopLeft { get; set; }

        public XYZ TopRight { get; set; }

        public XYZ TopCenter { get; set; }
    }
}
