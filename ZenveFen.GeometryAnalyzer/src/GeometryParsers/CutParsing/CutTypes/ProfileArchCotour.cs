using ZenveFen.Geometry;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// A profile of arches (a stair contour) cut along one side of the beam.
    /// </summary>
    public class ProfileArchCotour : CutBase
    {
        public double BeginHeel { get; set; }

        public double ContourLegth { get; set; }

        public double DistanceFromReferenceSide { get; set; }

        public double EndDepth { get; set; }

        public double EndHeel { get; set; }

        public double MiddleStep { get; set; }

        public int NumberArches { get; set; }

        public double OffsetDepth { get; set; }

        public VectorDirection Orientation { get; set; }

        public double Pitch { get; set; }

        /// <summary>
        /// How the first arch bends: "concave" or "convex".
        /// </summary>
        public string StartArch { get; set; }

        public double StartingDepth { get; set; }
    }
}
