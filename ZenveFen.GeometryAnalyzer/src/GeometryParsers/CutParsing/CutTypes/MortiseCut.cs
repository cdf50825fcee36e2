using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A mortise: a pocket for a tenon, CutDepth deep into the side CutPositionPlane, CutLenght long
    /// and CutWidth wide, its corners of the given Shape and CornerRadius.
    /// </summary>
    public class MortiseCut : CutBase
    {
        public double Angle { get; set; }

        public XYZ AngleDir { get; set; }

        public double CornerRadius { get; set; }

        public double CutDepth { get; set; }

        public double CutLenght { get; set; }

        public Plane CutPositionPlane { get; set; }

        public double CutWidth { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public TenonShape Shape { get; set; }
    }
}
