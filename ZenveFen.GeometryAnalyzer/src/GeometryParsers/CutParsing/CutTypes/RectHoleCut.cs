using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Enums;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A rectangular hole through the beam from the side CutPositionPlane to the opposite one,
    /// CutLenght long and CutWidth wide, between LeftSidePlane and RightSidePlane across it.
    /// OpeningLoopOnPositionPlane is its outline on the side; InsertionPoint its centre there.
    /// </summary>
    public class RectHoleCut : CutBase
    {
        public double Angle { get; set; }

        public XYZ AngleDir { get; set; }

        public double Bevel { get; set; }

        public double CutDepth { get; set; }

        public double CutLenght { get; set; }

        public Plane CutPositionPlane { get; set; }

        public double CutWidth { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public CutPosition EndCutPosition { get; set; }

        public XYZ InsertionPoint { get; set; }

        public Plane LeftSidePlane { get; set; }

        public List<Curve> OpeningLoopOnPositionPlane { get; set; } = new List<Curve>();

        public Plane RightSidePlane { get; set; }

        public double Rotation { get; set; }

        public override bool IsOpeningCut() => true;
    }
}
