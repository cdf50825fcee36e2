using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A drilled hole: entered at InsertionPoint on CutPositionPlane, Depth deep. CrossMeas1 is the
    /// distance of the insertion point from crossMeasPlane1 across the side; on an end, CrossMeas2 is
    /// its depth below the top side. Angle and Bevel (radians) are π/2 for a hole square to its side.
    /// </summary>
    public class DrillCut : CutBase
    {
        public double Angle { get; set; }

        public double Bevel { get; set; }

        public double CountersinkDepth { get; set; }

        public double CountersinkDiam { get; set; }

        public double CrossMeas1 { get; set; }

        public double CrossMeas2 { get; set; }

        public Plane CutPositionPlane { get; set; }

        public double Depth { get; set; }

        public double Diameter { get; set; }

        public XYZ InsertionPoint { get; set; }

        public double Radius => Diameter / 2;

        public string SplinterFree { get; set; }

        public Plane crossMeasPlane1 { get; set; }
    }
}
