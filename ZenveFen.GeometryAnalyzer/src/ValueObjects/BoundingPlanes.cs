using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Enums;

namespace ZenveFen.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The planes that bound a beam, with outward normals: Left at its start and Right at its end,
    /// across its axis, and the four side planes along it.
    /// </summary>
    public class BoundingPlanes
    {
        private static readonly CutPosition[] Positions =
            { CutPosition.Left, CutPosition.Right, CutPosition.Top, CutPosition.Bottom, CutPosition.Front, CutPosition.Back };

        public BoundingPlanes()
        {
        }

        public BoundingPlanes(Plane left, Plane right, Plane top, Plane bottom, Plane front, Plane back)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            Front = front;
            Back = back;
        }

        public Plane Left { get; set; }

        public Plane Right { get; set; }

        public Plane Top { get; set; }

        public Plane Bottom { get; set; }

        public Plane Front { get; set; }

        public Plane Back { get; set; }

        /// <summary>
        /// The sides as a saw sees the beam, as BeamPositionVectorsCalculator names them for a beam
        /// placed upright: the table side and the one on top across its width (Back, Front), the
        /// fence side and the one opposite across its height (Bottom, Top).
        /// </summary>
        public Plane TableSide => Back;

        public Plane TopSide => Front;

        public Plane FenceSide => Bottom;

        public Plane FenceSideOp => Top;

        /// <summary>Whether all six planes are there.</summary>
        public bool NotEmpty => Left != null && Right != null && Top != null && Bottom != null && Front != null && Back != null;

        /// <summary>The centre line along the length, from the Left plane to the Right plane.</summary>
        public Curve CenterL => CenterLine(Left, Right, Top, Bottom, Front, Back);

        /// <summary>The centre line along the height, from the Bottom plane to the Top plane.</summary>
        public Curve CenterH => CenterLine(Bottom, Top, Left, Right, Front, Back);

        private static Curve CenterLine(Plane start, Plane end, Plane a1, Plane a2, Plane b1, Plane b2)
        {
            XYZ centre = (a1.Origin + a2.Origin) / 2;
            centre = centre + b1.Normal * b1.Normal.DotProduct((b1.Origin + b2.Origin) / 2 - centre);
            XYZ axis = end.Normal;
            return Line.CreateBound(centre + axis * axis.DotProduct(start.Origin - centre),
                centre + axis * axis.DotProduct(end.Origin - centre));
        }

        /// <summary>The eight corners where the end planes, Top or Bottom and Front or Back meet.</summary>
        public List<XYZ> EndPoints() =>
            new[] { Left, Right }.SelectMany(e => new[] { Bottom, Top }.SelectMany(h => new[] { Back, Front }
                .Select(w => IntersectPlanes(e, h, w)))).ToList();

        /// <summary>
        /// The box around the points square to the frame's directions: Left and Right across
        /// LeftToRight, Bottom and Top across BottomToTop, Back and Front across the normal (Front
        /// facing along it); its corners BLP, TLP, TRP, BRP on the Front plane. Null without points
        /// or vectors.
        /// </summary>
        public static BoundingPlanes Create(List<XYZ> points, FrameVectorBase frameVectors)
        {
            if (points == null || points.Count == 0 || frameVectors?.Normal == null || frameVectors.LeftToRight == null || frameVectors.BottomToTop == null)
            {
                return null;
            }
            Plane Bound(XYZ direction) =>
                Plane.CreateByNormalAndOrigin(direction, points.OrderByDescending(p => p.DotProduct(direction)).First());
            var bp = new BoundingPlanes(Bound(frameVectors.LeftToRight.Negate()), Bound(frameVectors.LeftToRight),
                Bound(frameVectors.BottomToTop), Bound(frameVectors.BottomToTop.Negate()),
                Bound(frameVectors.Normal), Bound(frameVectors.Normal.Negate()));
            List<XYZ> corners = bp.GetCornerPointsOfPlanesIntersectingPlane(bp.Front);
            bp.BLP = corners[0];
            bp.TLP = corners[1];
            bp.TRP = corners[2];
            bp.BRP = corners[3];
            return bp;
        }

        /// <summary>
        /// The edge along the beam where the table side meets the side opposite the fence, from
        /// the Left plane to the Right plane; set by CalculateBoundingSideLines.
        /// </summary>
        public Curve TableFenceOpositeL { get; private set; }

        public void CalculateBoundingSideLines()
        {
            TableFenceOpositeL = Line.CreateBound(IntersectPlanes(TableSide, FenceSideOp, Left), IntersectPlanes(TableSide, FenceSideOp, Right));
        }

        /// <summary>
        /// The two side planes next to the side plane at the position, that run across it (left
        /// and right of it, as FindLeftRightSidePlanesForCutPossition gives them).
        /// </summary>
        public void GetCrossMessPlanes(CutPosition position, ref Plane first, ref Plane second)
        {
            FindLeftRightSidePlanesForCutPossition(position, out first, out second);
        }

        private Plane _startPlaneForDistance;

        /// <summary>
        /// The end plane that distances along the beam are measured from: Left unless set.
        /// </summary>
        public Plane StartPlaneForDistance
        {
            get => _startPlaneForDistance ?? Left;
            set => _startPlaneForDistance = value;
        }

        public static void SetStartPlaneAsLeft(BoundingPlanes bp) => bp.StartPlaneForDistance = bp.Left;

        public static void SetStartPlaneAsRight(BoundingPlanes bp) => bp.StartPlaneForDistance = bp.Right;

        public List<Plane> SidePlanes => new List<Plane> { Top, Bottom, Front, Back }.Where(p => p != null).ToList();

        public Plane GetBoundingPlaneByPosition(CutPosition position)
        {
            switch (position)
            {
                case CutPosition.Left: return Left;
                case CutPosition.Right: return Right;
                case CutPosition.Top: return Top;
                case CutPosition.Bottom: return Bottom;
                case CutPosition.Front: return Front;
                case CutPosition.Back: return Back;
                default: return null;
            }
        }

        /// <summary>
        /// The bounding plane whose outward normal is the given direction; null when none is.
        /// </summary>
        public Plane FindPlaneByNormal(XYZ normal) =>
            GetBoundingPlaneByPosition(FindPositionByNormal(normal));

        /// <summary>
        /// The bounding plane whose outward normal is the given direction, among the side planes
        /// only (not the end planes Left and Right) when sidePlanesOnly; null when none is.
        /// </summary>
        public Plane FindPlaneByNormal(XYZ normal, bool sidePlanesOnly)
        {
            CutPosition position = FindPositionByNormal(normal);
            return sidePlanesOnly && (position == CutPosition.Left || position == CutPosition.Right)
                ? null
                : GetBoundingPlaneByPosition(position);
        }

        /// <summary>
        /// The position of the bounding plane whose outward normal is the given direction; None
        /// when none is.
        /// </summary>
        public CutPosition FindPositionByNormal(XYZ normal) =>
            Positions.FirstOrDefault(p => normal != null && GetBoundingPlaneByPosition(p)?.Normal.IsAlmostEqualTo(normal) == true);

        /// <summary>
        /// The bounding plane whose outward normal is the given direction, with its position in
        /// position; null (and None) when none is.
        /// </summary>
        public Plane FindPlaneByNormal(XYZ normal, ref CutPosition position)
        {
            position = FindPositionByNormal(normal);
            return GetBoundingPlaneByPosition(position);
        }

        /// <summary>
        /// The bounding plane whose outward normal makes the smallest angle with the direction.
        /// </summary>
        public Plane FindPlaneBySmallestAngleToDir(XYZ direction) =>
            Positions.Select(GetBoundingPlaneByPosition).Where(p => p != null).OrderBy(p => p.Normal.AngleTo(direction)).FirstOrDefault();

        /// <summary>
        /// The bounding plane nearest to the point.
        /// </summary>
        public Plane FindNearestPlaneToPoint(XYZ point) =>
            Positions.Select(GetBoundingPlaneByPosition).Where(p => p != null)
                .OrderBy(p => System.Math.Abs((point - p.Origin).DotProduct(p.Normal))).FirstOrDefault();

        /// <summary>
        /// Moves the bounding plane whose outward normal is the direction by the offset along its
        /// normal (outwards for a positive offset).
        /// </summary>
        public void OffsetPlane(XYZ normal, double offset)
        {
            CutPosition position = FindPositionByNormal(normal);
            Plane plane = GetBoundingPlaneByPosition(position);
            if (plane == null)
            {
                return;
            }
            Plane moved = Plane.CreateByNormalAndOrigin(plane.Normal, plane.Origin + plane.Normal * offset);
            switch (position)
            {
                case CutPosition.Left: Left = moved; break;
                case CutPosition.Right: Right = moved; break;
                case CutPosition.Top: Top = moved; break;
                case CutPosition.Bottom: Bottom = moved; break;
                case CutPosition.Front: Front = moved; break;
                case CutPosition.Back: Back = moved; break;
            }
        }

        /// <summary>The corner points bottom-left, top-left, top-right and bottom-right.</summary>
        public XYZ BLP { get; set; }

        public XYZ TLP { get; set; }

        public XYZ TRP { get; set; }

        public XYZ BRP { get; set; }

        /// <summary>
        /// Where the four edges along which the end planes (Left, Right) meet the bottom and top
        /// planes cross the given plane: bottom-left, top-left, top-right, bottom-right. For a plane
        /// along the bottom or top (a beam's corners on its bottom), the front and back planes stand
        /// for the bottom and top.
        /// </summary>
        public List<XYZ> GetCornerPointsOfPlanesIntersectingPlane(Plane plane)
        {
            bool alongBottom = System.Math.Abs(plane.Normal.DotProduct(Bottom.Normal)) > 0.999;
            Plane bottom = alongBottom ? Front : Bottom, top = alongBottom ? Back : Top;
            return new List<XYZ>
            {
                IntersectPlanes(Left, bottom, plane), IntersectPlanes(Left, top, plane),
                IntersectPlanes(Right, top, plane), IntersectPlanes(Right, bottom, plane)
            };
        }

        private static XYZ IntersectPlanes(Plane p1, Plane p2, Plane p3)
        {
            XYZ n23 = p2.Normal.CrossProduct(p3.Normal);
            XYZ n31 = p3.Normal.CrossProduct(p1.Normal);
            XYZ n12 = p1.Normal.CrossProduct(p2.Normal);
            double det = p1.Normal.DotProduct(n23);
            return (n23 * p1.Normal.DotProduct(p1.Origin) + n31 * p2.Normal.DotProduct(p2.Origin) +
                    n12 * p3.Normal.DotProduct(p3.Origin)) / det;
        }

        /// <summary>
        /// Whether the point lies within every bounding plane: farther inside than the tolerance,
        /// or, with onBoundaryToo, also on a plane within the tolerance.
        /// </summary>
        public bool IsPointInside(XYZ point, bool onBoundaryToo, double tolerance)
        {
            foreach (CutPosition position in Positions)
            {
                Plane plane = GetBoundingPlaneByPosition(position);
                if (plane == null)
                {
                    continue;
                }
                double outside = (point - plane.Origin).DotProduct(plane.Normal);
                if (onBoundaryToo ? outside > tolerance : outside > -tolerance)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The two side planes next to the given side plane, or the one at the position (across it,
        /// as seen on it): left is the one whose normal points along the beam's axis crossed with
        /// the given plane's normal.
        /// Both null when the plane is not a side plane.
        /// </summary>
        public void FindLeftRightSidePlanesForCutPossition(CutPosition sidePosition, out Plane left, out Plane right) =>
            FindLeftRightSidePlanesForCutPossition(GetBoundingPlaneByPosition(sidePosition), out left, out right);

        public void FindLeftRightSidePlanesForCutPossition(Plane sidePlane, out Plane left, out Plane right)
        {
            left = null;
            right = null;
            if (sidePlane == null || Right == null || !SidePlanes.Any(sp => sp.Normal.IsAlmostEqualTo(sidePlane.Normal)))
            {
                return;
            }
            XYZ leftDirection = Right.Normal.CrossProduct(sidePlane.Normal);
            List<Plane> across = SidePlanes.Where(sp => sp.Normal.IsVectorsPerpendicular(sidePlane.Normal)).ToList();
            left = across.FirstOrDefault(sp => sp.Normal.DotProduct(leftDirection) > 0);
            right = across.FirstOrDefault(sp => sp.Normal.DotProduct(leftDirection) < 0);
        }

        /// <summary>
        /// The beam's four edges along its length, from the Left plane to the Right plane, as the
        /// side planes meet before any cut.
        /// </summary>
        public List<Line> BeamUncutedLines =>
            new[] { Bottom, Top }.SelectMany(h => new[] { Back, Front }
                .Select(w => Line.CreateBound(IntersectPlanes(Left, h, w), IntersectPlanes(Right, h, w)))).ToList();

        /// <summary>
        /// Whether the line crosses one of the side planes at a point within the planes
        /// perpendicular to it (the beam's other sides and ends), by the tolerance.
        /// </summary>
        public bool LineIntersectsSidePlaneInBoundsOfPerpendicularPlanes(Document doc, Line line, double tolerance)
        {
            return SidePlanes.Select(plane => line.CurvePlaneIntersection(plane)).Any(crossing => crossing != null && IsPointInside(crossing, true, tolerance));
        }
    }
}
