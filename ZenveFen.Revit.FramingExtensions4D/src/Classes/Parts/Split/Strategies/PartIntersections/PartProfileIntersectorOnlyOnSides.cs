using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections
{
    /// <summary>Finds the sides of a part that lie wholly on a line.</summary>
    public class PartProfileIntersectorOnlyOnSides : PartPofileIntersector
    {
        private const double Tolerance = 1e-4;

        public PartProfileIntersectorOnlyOnSides(Part part, FrameVectorBase fv) : base(part, fv)
        {
        }

        /// <summary>
        /// The side of the part's outline that lies wholly on the curve (taken into the part's
        /// plane): parallel to it, on its line and within its ends; null when no side does.
        /// </summary>
        public Curve GetPartSideLyingOnCurve(Curve curve, bool lengthenCurve)
        {
            var line = ProjectOnPartPlane(lengthenCurve ? curve.LenthenCurve(Tolerance, Tolerance) : curve) as Line;
            if (line == null)
            {
                return null;
            }
            return _partProfile.OfType<Line>().FirstOrDefault(side =>
                CurveUtils.AreParallel(side, line, Tolerance)
                && IsOnLine(line, side.GetEndPoint(0))
                && IsOnLine(line, side.GetEndPoint(1)));
        }

        private static bool IsOnLine(Line line, XYZ point)
        {
            return line.Distance(point) <= Tolerance;
        }
    }
}
