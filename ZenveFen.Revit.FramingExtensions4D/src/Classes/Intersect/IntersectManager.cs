using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Intersect
{
    /// <summary>
    /// Intersects lines with a frame's profile on its datum: the vertical lines of the studs laid
    /// at a spacing, or single lines. The profile's curves may be lengthened at their ends, so
    /// that a line just past the end of a profile line still meets it.
    /// </summary>
    public class IntersectManager
    {
        private const double SamePointTolerance = 1.0 / 256.0;

        private readonly List<Curve> _profile;
        private readonly FrameDatumPlane _datumPlane;

        public IntersectManager(CurveArray profile, FrameDatumPlane datumPlane)
            : this(profile?.Cast<Curve>(), datumPlane)
        {
        }

        public IntersectManager(IEnumerable<Curve> profile, FrameDatumPlane datumPlane)
        {
            _profile = (profile ?? Enumerable.Empty<Curve>()).Where(x => x != null).ToList();
            _datumPlane = datumPlane;
        }

        /// <summary>
        /// The studs laid from the first point along the direction, one every spacing: for each,
        /// the points where the vertical line through it (along bottomToTop) meets the profile,
        /// whose lines are lengthened by lengthenDist.
        /// </summary>
        public List<List<XYZ>> Intersect(int numberOfStuds, double spacing, XYZ firstPoint, XYZ direction, FrameDatumPlane profilePlane,
            XYZ bottomToTop, double lengthenDist)
        {
            var result = new List<List<XYZ>>();
            FrameDatumPlane plane = profilePlane ?? _datumPlane;
            XYZ point = firstPoint;
            for (int i = 0; i < numberOfStuds && point != null; i++)
            {
                if (i > 0)
                {
                    point = plane != null ? plane.OffsetPointOnLayerSurface(point, direction, spacing) : point + direction * spacing;
                }
                result.Add(Intersect(Line.CreateUnbound(point, bottomToTop), lengthenDist));
            }
            return result;
        }

        /// <summary>The points where the line meets the profile (its lines lengthened by lengthenDist at both ends), each point once.</summary>
        public List<XYZ> Intersect(Line line, double lengthenDist = 0)
        {
            var result = new List<XYZ>();
            if (line == null)
            {
                return result;
            }
            foreach (Curve curve in _profile)
            {
                Curve lengthened = Lengthen(curve, lengthenDist);
                if (lengthened.Intersect(line, out IntersectionResultArray points) != SetComparisonResult.Overlap || points == null)
                {
                    continue;
                }
                foreach (IntersectionResult point in points)
                {
                    if (!result.Any(x => x.IsAlmostEqualTo(point.XYZPoint, SamePointTolerance)))
                    {
                        result.Add(point.XYZPoint);
                    }
                }
            }
            return _datumPlane != null ? _datumPlane.PushPointsOnPlane(result) : result;
        }

        /// <summary>The points where the unbound line meets the profile, ordered along the direction.</summary>
        public List<XYZ> GetIntersectionsFromUnboundLine(Line unboundLine, XYZ direction)
        {
            List<XYZ> points = Intersect(unboundLine);
            XYZ origin = unboundLine?.Origin;
            return origin == null ? points : points.OrderBy(x => (x - origin).DotProduct(direction)).ToList();
        }

        /// <summary>
        /// A stud's points, ordered from bottom to top, are brought to its two ends: points that
        /// fall together are taken once, and of more than two the lowest and the highest stay.
        /// </summary>
        public static void FixMoreThenTwoPointsInStud(List<XYZ> sortedPoints)
        {
            if (sortedPoints == null)
            {
                return;
            }
            for (int i = sortedPoints.Count - 1; i > 0; i--)
            {
                if (sortedPoints[i].IsAlmostEqualTo(sortedPoints[i - 1], SamePointTolerance))
                {
                    sortedPoints.RemoveAt(i);
                }
            }
            if (sortedPoints.Count > 2)
            {
                sortedPoints.RemoveRange(1, sortedPoints.Count - 2);
            }
        }

        private static Curve Lengthen(Curve curve, double distance)
        {
            if (distance <= 0 || !(curve is Line line) || !line.IsBound)
            {
                return curve;
            }
            XYZ start = line.GetEndPoint(0) - line.Direction * distance;
            XYZ end = line.GetEndPoint(1) + line.Direction * distance;
            return Line.CreateBound(start, end);
        }
    }
}
