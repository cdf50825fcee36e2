/*
 * Plain data holder for a dovetail tenon's measures on top of CutBase. Nothing is checked or
 * derived, and IsOpeningCut stays false.
 */
using ZenveFen.Geometry;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A dovetail tenon at one end of the beam (Orientation).
    /// </summary>
    public class DovetailTenon : CutBase
    {
        public double Angle { get; set; }

        public double Bevel { get; set; }

        public double Cone { get; set; }

        public double CrossMeas { get; set; }

        public double Depth { get; set; }

        public double Length { get; set; }

        public double MiddlePlane { get; set; }

        public double Offset { get; set; }

        public VectorDirection Orientation { get; set; }

        public double Rotation { get; set; }

        public double Width { get; set; }
    }
}
