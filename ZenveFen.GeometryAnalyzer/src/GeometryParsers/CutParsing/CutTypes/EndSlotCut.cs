using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Enums;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A slot into one end of the beam (Orientation), CutWidth thick between LeftSidePlane and
    /// RightSidePlane; WidthCurve runs across it.
    /// </summary>
    public class EndSlotCut : CutBase
    {
        public double Angle { get; set; }

        public double Bevel { get; set; }

        public double CutDepth { get; set; }

        public double CutLenght { get; set; }

        public double CutWidth { get; set; }

        public double DistanceFromCutPositionPlane { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public CutPosition EndCutPosition { get; set; }

        public Plane LeftSidePlane { get; set; }

        public VectorDirection Orientation { get; set; }

        public Plane RightSidePlane { get; set; }

        public double Rotation { get; set; }

        public SlotBoundig SlotBoundig { get; set; }

        public Curve WidthCurve { get; set; }
    }
}
