using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Intersect
{
    /// <summary>
    /// Intersects lines with the closed profile of a frame host that lies on the frame plane.
    /// </summary>
    public class ProfileIntersectionProvider : IProfileIntersectionProvider
    {
        private readonly List<Curve> _profile;

        public ProfileIntersectionProvider(List<Curve> profile, FrameDatumPlane profilePlane)
        {
            _profile = profile ?? new List<Curve>();
            ProfilePlane = profilePlane;
        }

        /// <summary>
        /// The profile as the host's profile holds it.
        /// </summary>
        public ProfileIntersectionProvider(CurveArray profile, FrameDatumPlane profilePlane)
            : this(profile?.Cast<Curve>().ToList(), profilePlane)
        {
        }

        public FrameDatumPlane ProfilePlane { get; }

        /// <summary>
        /// The points where the line meets the profile's curves, each point once.
        /// </summary>
        public List<XYZ> Intersect(Line line)
        {
            var result = new List<XYZ>();
            foreach (Curve curve in _profile)
            {
                if (curve.Intersect(line, out IntersectionResultArray points) == SetComparisonResult.Overlap && points != null)
                {
                    foreach (IntersectionResult point in points)
                    {
                        if (!result.Any(x => x.IsAlmostEqualTo(point.XYZPoint)))
                        {
                            result.Add(point.XYZPoint);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Where a line through the point, along the direction, enters and leaves the profile: the
        /// nearest intersections behind and ahead of the point (start behind, end ahead). When
        /// the point lies outside the profile, the first and the last intersection along the
        /// direction. Both are null when the line misses the profile.
        /// </summary>
        public void ProvideIntersection(Document doc, XYZ lineStartPoint, XYZ frameBottomToTopDirection, out XYZ startPoint, out XYZ endPoint)
        {
            startPoint = null;
            endPoint = null;
            XYZ direction = frameBottomToTopDirection.Normalize();
            var along = Intersect(Line.CreateUnbound(lineStartPoint, direction))
                .Select(p => new { Point = p, Position = (p - lineStartPoint).DotProduct(direction) })
                .OrderBy(x => x.Position)
                .ToList();
            if (along.Count == 0)
            {
                return;
            }

            var behind = along.LastOrDefault(x => x.Position <= 1e-9);
            var ahead = along.FirstOrDefault(x => x.Position > 1e-9);
            if (behind != null && ahead != null)
            {
                startPoint = behind.Point;
                endPoint = ahead.Point;
            }
            else
            {
                startPoint = along.First().Point;
                endPoint = along.Last().Point;
            }
        }
    }
}
