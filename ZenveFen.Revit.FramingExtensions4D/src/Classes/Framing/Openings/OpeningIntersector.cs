using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings
{
    /// <summary>
    /// Finds what a member growing from a point meets first: the horizontal members of the
    /// frame's openings (headers, top support headers, sills and their frames) and the frame's
    /// added horizontal members, or, failing those, the top or bottom edge of the opening.
    /// </summary>
    public class OpeningIntersector
    {
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly List<Tuple<FamilyInstance, string>> _elements = new List<Tuple<FamilyInstance, string>>();

        public OpeningIntersector(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>Whether the members are searched at all; while false nothing is met.</summary>
        public bool CheckIntersections { get; set; }

        /// <summary>
        /// Noggings that support the openings' cripples from above; they are met as the openings'
        /// members are, whichever opening is asked for.
        /// </summary>
        public List<LineAndFamilyInstance> SupportNoggings { get; set; } = new List<LineAndFamilyInstance>();

        /// <summary>Gathers the members to meet, with the opening each belongs to.</summary>
        public void Init()
        {
            _elements.Clear();
            foreach (FrameOpening opening in _frame.GetSingleFrameOpenings())
            {
                string uid = opening.OpeningInfo?.OpeningUID;
                var beams = opening.GetHeaderAndHeaderFrameBeams(_doc, false);
                beams.AddRange(opening.GetTopSupportHeaderBeams(_doc, false));
                beams.AddRange(opening.GetSillAndSillFrameBeams(_doc, false));
                _elements.AddRange(beams.Where(x => x != null).Distinct().Select(x => Tuple.Create(x, uid)));
            }
            _elements.AddRange(_frame.GetAdditionalHorizontalBeams(_doc).Where(x => x != null).Select(x => Tuple.Create(x, (string)null)));
        }

        /// <summary>Forgets the members: only the openings' edges are met.</summary>
        public void InitEmpty()
        {
            _elements.Clear();
        }

        /// <summary>
        /// The first member that the ray from the point along direction meets, and the point on
        /// its near face; a member of another opening than openingUid (when given) is passed by
        /// unless anyOpening. Null when nothing is met (or searching is off).
        /// </summary>
        public PointAndElement IntersectWithElement(XYZ point, XYZ direction, XYZ normal, string openingUid, StudType studType, bool anyOpening = true)
        {
            if (!CheckIntersections || point == null || direction == null || direction.IsZeroLength())
            {
                return null;
            }
            XYZ dir = direction.Normalize();
            PointAndElement best = null;
            double bestDistance = double.MaxValue;
            var supportNoggings = (SupportNoggings ?? new List<LineAndFamilyInstance>()).Where(x => x?.Instance != null)
                .Select(x => Tuple.Create(x.Instance, (string)null));
            foreach (Tuple<FamilyInstance, string> item in _elements.Concat(supportNoggings))
            {
                if (!anyOpening && !string.IsNullOrEmpty(openingUid) && item.Item2 != null && item.Item2 != openingUid)
                {
                    continue;
                }
                double? distance = DistanceToNearFace(item.Item1, point, dir, normal);
                if (distance.HasValue && distance.Value < bestDistance)
                {
                    bestDistance = distance.Value;
                    best = new PointAndElement(point + dir * distance.Value, item.Item1);
                }
            }
            return best;
        }

        /// <summary>
        /// The first member met (see IntersectWithElement); else where the ray meets the top or
        /// bottom edge of the opening (of openingUid, or of any opening), with no element.
        /// </summary>
        public PointAndElement IntersectWithElementOrOpeningEdgeHeader(XYZ point, XYZ direction, string openingUid, StudType studType, XYZ normal)
        {
            PointAndElement element = IntersectWithElement(point, direction, normal, openingUid, studType);
            if (element != null)
            {
                return element;
            }
            if (point == null || direction == null || direction.IsZeroLength())
            {
                return null;
            }
            XYZ dir = direction.Normalize();
            var fv = _frame.CommonWallFrameInfo.FrameV;
            PointAndElement best = null;
            double bestDistance = double.MaxValue;
            foreach (FrameOpening opening in _frame.GetSingleFrameOpenings())
            {
                if (!string.IsNullOrEmpty(openingUid) && opening.OpeningInfo?.OpeningUID != openingUid)
                {
                    continue;
                }
                foreach (Line edge in Edges(opening, fv))
                {
                    XYZ hit = CalculatedOutterProfile.CrossPoint(Line.CreateUnbound(point, dir), edge, 0);
                    if (hit == null)
                    {
                        continue;
                    }
                    double distance = (hit - point).DotProduct(dir);
                    if (distance >= -Tolerance && distance < bestDistance)
                    {
                        bestDistance = distance;
                        best = new PointAndElement(hit, null);
                    }
                }
            }
            return best;
        }

        private static IEnumerable<Line> Edges(FrameOpening opening, GeometryAnalyzer.ValueObjects.FrameVectorBase fv)
        {
            Line top = null;
            Line bottom = null;
            try
            {
                top = opening.OpeningInfo.GetTopCurveWithBothOpeningOffsets(fv, opening);
                bottom = opening.OpeningInfo.GetBottomCurveWithBothOpeningOffsets(fv, opening);
            }
            catch
            {
                // an opening without an outline has no edge
            }
            if (top != null)
            {
                yield return top;
            }
            if (bottom != null)
            {
                yield return bottom;
            }
        }

        /// <summary>
        /// How far along the ray the member's near face lies: the ray must cross the member's
        /// location line (in the frame's plane), and the face is the member's box side that the
        /// ray reaches first. Null when the ray misses the member or it lies behind the point.
        /// </summary>
        private double? DistanceToNearFace(FamilyInstance beam, XYZ point, XYZ dir, XYZ normal)
        {
            Line location = (beam?.Location as LocationCurve)?.Curve as Line;
            if (location == null)
            {
                return null;
            }
            if (normal != null && !normal.IsZeroLength())
            {
                // Both lines are laid in the plane through the point square to the normal.
                XYZ n = normal.Normalize();
                XYZ a = location.GetEndPoint(0) - n * (location.GetEndPoint(0) - point).DotProduct(n);
                XYZ b = location.GetEndPoint(1) - n * (location.GetEndPoint(1) - point).DotProduct(n);
                if (a.DistanceTo(b) < 1.0 / 256)
                {
                    return null;
                }
                location = Line.CreateBound(a, b);
            }
            XYZ hit = CalculatedOutterProfile.CrossPoint(Line.CreateUnbound(point, dir), location, 0);
            if (hit == null)
            {
                return null;
            }
            double distance = (hit - point).DotProduct(dir);
            BoundingBoxXYZ box = beam.get_BoundingBox(null);
            if (box != null)
            {
                // The near face: the box corner that the ray reaches first.
                distance = Corners(box).Min(x => (x - point).DotProduct(dir));
            }
            return distance >= -Tolerance ? Math.Max(distance, 0) : (double?)null;
        }

        private static IEnumerable<XYZ> Corners(BoundingBoxXYZ box)
        {
            XYZ min = box.Min;
            XYZ max = box.Max;
            Transform t = box.Transform ?? Transform.Identity;
            foreach (double x in new[] { min.X, max.X })
            {
                foreach (double y in new[] { min.Y, max.Y })
                {
                    foreach (double z in new[] { min.Z, max.Z })
                    {
                        yield return t.OfPoint(new XYZ(x, y, z));
                    }
                }
            }
        }
    }
}
