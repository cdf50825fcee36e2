using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers
{
    /// <summary>
    /// A parsed beam's centre line read as the exporters read it: its direction from the start
    /// plane to the end plane, its start point, and the beam's width (b) and height (h).
    /// </summary>
    public static class ParsedBeamExtentionMethods
    {
        public static XYZ LoctionLineDirection(this IParsedBeam beam)
        {
            Curve line = beam.LC_by_Solids;
            return (line.GetEndPoint(1) - line.GetEndPoint(0)).Normalize();
        }

        public static XYZ Start_P_by_Solids(this IParsedBeam beam) => beam.LC_by_Solids.GetEndPoint(0);

        public static double b(this IParsedBeam beam) => beam.W_by_Solids;

        public static double h(this IParsedBeam beam) => beam.H_by_Solids;
    }
}
