using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// A box whose face in the frame's plane may be any closed polygon (an opening with a sloped
    /// top or bottom). The four corners span the box as for OrientedXYZBox; where the polygon's
    /// curves are given, a curve hits the box only where its chord also meets the polygon.
    /// </summary>
    public class PolygonBoxXYZ : OrientedXYZBox
    {
        private const double Tolerance = 1e-9;
        private readonly List<Curve> _polygon;
        private readonly XYZ _u;
        private readonly XYZ _v;

        public PolygonBoxXYZ(XYZ p1, XYZ p2, XYZ p3, XYZ p4, XYZ facingDirection, XYZ widthDirection)
            : base(p1, p2, p3, p4, facingDirection, widthDirection)
        {
        }

        /// <param name="polygon">The closed outline in the frame's plane.</param>
        /// <param name="leftToRight">The frame's horizontal direction in its plane.</param>
        /// <param name="bottomToTop">The frame's vertical direction in its plane.</param>
        public PolygonBoxXYZ(IEnumerable<Curve> polygon, XYZ leftToRight, XYZ bottomToTop, XYZ p1, XYZ p2, XYZ p3, XYZ p4,
            XYZ facingDirection, XYZ widthDirection)
            : base(p1, p2, p3, p4, facingDirection, widthDirection)
        {
            _polygon = polygon?.Where(c => c != null).ToList();
            _u = leftToRight.Normalize();
            _v = bottomToTop.Normalize();
        }

        /// <summary>
        /// As OrientedXYZBox; when the box is bounded along its Z and has a polygon, the curve's
        /// chord must also cross or lie in the polygon, seen square to the frame's plane.
        /// </summary>
        public override bool IsIntersecting(Curve curve, bool addZ = true, bool includeIntersectionsOnEdge = true)
        {
            if (!base.IsIntersecting(curve, addZ, includeIntersectionsOnEdge))
            {
                return false;
            }
            if (addZ || _polygon == null || _polygon.Count < 3)
            {
                return true;
            }
            UV a = ToUV(curve.GetEndPoint(0));
            UV b = ToUV(curve.GetEndPoint(1));
            List<UV> outline = _polygon.Select(c => ToUV(c.GetEndPoint(0))).ToList();
            if (IsInside(a, outline) || IsInside(b, outline) || IsInside(new UV((a.U + b.U) / 2, (a.V + b.V) / 2), outline))
            {
                return true;
            }
            return _polygon.Any(c => SegmentsCross(a, b, ToUV(c.GetEndPoint(0)), ToUV(c.GetEndPoint(1)), includeIntersectionsOnEdge));
        }

        private UV ToUV(XYZ point)
        {
            return new UV(point.DotProduct(_u), point.DotProduct(_v));
        }

        private static bool IsInside(UV point, List<UV> outline)
        {
            bool inside = false;
            for (int i = 0, j = outline.Count - 1; i < outline.Count; j = i++)
            {
                UV pi = outline[i];
                UV pj = outline[j];
                if ((pi.V > point.V) != (pj.V > point.V) &&
                    point.U < (pj.U - pi.U) * (point.V - pi.V) / (pj.V - pi.V) + pi.U)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        private static bool SegmentsCross(UV a, UV b, UV c, UV d, bool includeTouching)
        {
            double d1 = Cross(c, d, a);
            double d2 = Cross(c, d, b);
            double d3 = Cross(a, b, c);
            double d4 = Cross(a, b, d);
            if (((d1 > Tolerance && d2 < -Tolerance) || (d1 < -Tolerance && d2 > Tolerance)) &&
                ((d3 > Tolerance && d4 < -Tolerance) || (d3 < -Tolerance && d4 > Tolerance)))
            {
                return true;
            }
            if (!includeTouching)
            {
                return false;
            }
            return (System.Math.Abs(d1) <= Tolerance && OnSegment(c, d, a)) || (System.Math.Abs(d2) <= Tolerance && OnSegment(c, d, b)) ||
                   (System.Math.Abs(d3) <= Tolerance && OnSegment(a, b, c)) || (System.Math.Abs(d4) <= Tolerance && OnSegment(a, b, d));
        }

        private static double Cross(UV o, UV a, UV b)
        {
            return (a.U - o.U) * (b.V - o.V) - (a.V - o.V) * (b.U - o.U);
        }

        private static bool OnSegment(UV a, UV b, UV p)
        {
            return p.U >= System.Math.Min(a.U, b.U) - Tolerance && p.U <= System.Math.Max(a.U, b.U) + Tolerance &&
                   p.V >= System.Math.Min(a.V, b.V) - Tolerance && p.V <= System.Math.Max(a.V, b.V) + Tolerance;
        }
    }
}
