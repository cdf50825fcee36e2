using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A seat (lap) cut: a notch CutDepth deep into the side CutPositionPlane, across the beam's
    /// whole width, CutLenght long. CenterFace is its seat, parallel to that side; LeftSidePlane and
    /// RightSidePlane are the sides that the cut runs between.
    /// </summary>
    public class SeatCut : CutBase
    {
        public double Angle { get; set; }

        public XYZ AngleDir { get; set; }

        public double Bevel { get; set; }

        public Curve BottomSideCenterFaceCurve { get; set; }

        public FaceInfo CenterFace { get; set; }

        public double CutDepth { get; set; }

        public double CutLenght { get; set; }

        public Plane CutPositionPlane { get; set; }

        public double CutWidth { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        /// <summary>
        /// How far along the beam from its start plane the cut's middle lies.
        /// </summary>
        public double DistanceFromStartByCenter { get; set; }

        public XYZ InsertionPoint { get; set; }

        public Curve LeftSideCenterFaceCurve { get; set; }

        public Plane LeftSidePlane { get; set; }

        public Curve RightSideCenterFaceCurve { get; set; }

        public Plane RightSidePlane { get; set; }

        public double RotationAngle { get; set; }

        public Curve TopSideCenterFaceCurve { get; set; }
    }
}
