using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.Calculate.Intersections
{
    /// <summary>
    /// A box with its own axes: the facing direction, the width direction (made square to the
    /// facing) and their cross product, the box's Z. The four corner points given span the box:
    /// along each axis it runs from the smallest to the largest of their projections.
    /// </summary>
    public class OrientedXYZBox
    {
        private const double Tolerance = 1e-9;

        private readonly XYZ _facing;
        private readonly XYZ _width;
        private readonly XYZ _z;

        public OrientedXYZBox(XYZ p1, XYZ p2, XYZ p3, XYZ p4, XYZ facingDirection, XYZ widthDirection)
            : this(p1, p2, p3, p4, facingDirection, widthDirection, false)
        {
        }

        public OrientedXYZBox(XYZ p1, XYZ p2, XYZ p3, XYZ p4, XYZ facingDirection, XYZ widthDirection, bool isNotVerticalElement)
        {
            P1 = p1;
            P2 = p2;
            P3 = p3;
            P4 = p4;
            IsNotVerticalElement = isNotVerticalElement;
            _facing = facingDirection.Normalize();
            XYZ width = widthDirection - _facing * widthDirection.DotProduct(_facing);
            _width = width.IsZeroLength() ? PerpendicularTo(_facing) : width.Normalize();
            _z = _facing.CrossProduct(_width).Normalize();
        }

        public XYZ P1 { get; }

        public XYZ P2 { get; }

        public XYZ P3 { get; }

        public XYZ P4 { get; }

        public bool IsNotVerticalElement { get; }

        /// <summary>Unique id of the element the box was made around.</summary>
        public string ElemenUid { get; set; }

        /// <summary>Uid of the opening the box protects.</summary>
        public string OpeningUID { get; set; }

        /// <summary>The box marks a gap in the layer rather than an element.</summary>
        public bool IsGap { get; set; }

        public string Tag { get; set; }

        /// <summary>
        /// The box's axes at the model's origin: X the width direction, Y the facing direction, Z
        /// their cross product; boxes of one orientation share it, so their points can be merged in it.
        /// </summary>
        public Transform GetTransform()
        {
            Transform transform = Transform.Identity;
            transform.BasisX = _width;
            transform.BasisY = _facing;
            transform.BasisZ = _width.CrossProduct(_facing);
            return transform;
        }

        /// <summary>The corner points in the box's own coordinates (GetTransform), where the box lies square to X and Y.</summary>
        public List<XYZ> GetPointsTransformedToXY()
        {
            Transform inverse = GetTransform().Inverse;
            return new[] { P1, P2, P3, P4 }.Select(inverse.OfPoint).ToList();
        }

        /// <summary>
        /// True when the curve (its chord between the end points) passes through the box; with
        /// addZ the box runs without end along its Z. With includeIntersectionsOnEdge a curve that
        /// only touches a face counts.
        /// </summary>
        public virtual bool IsIntersecting(Curve curve, bool addZ = true, bool includeIntersectionsOnEdge = true)
        {
            if (curve == null)
            {
                return false;
            }
            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            double tMin = 0;
            double tMax = 1;
            var axes = addZ ? new[] { _facing, _width } : new[] { _facing, _width, _z };
            foreach (XYZ axis in axes)
            {
                GetRange(axis, out double min, out double max);
                double s = start.DotProduct(axis);
                double d = end.DotProduct(axis) - s;
                if (Math.Abs(d) < Tolerance)
                {
                    if (!Inside(s, min, max, includeIntersectionsOnEdge))
                    {
                        return false;
                    }
                    continue;
                }
                double t0 = (min - s) / d;
                double t1 = (max - s) / d;
                tMin = Math.Max(tMin, Math.Min(t0, t1));
                tMax = Math.Min(tMax, Math.Max(t0, t1));
            }
            return includeIntersectionsOnEdge ? tMin <= tMax + Tolerance : tMin < tMax - Tolerance;
        }

        /// <summary>True when box lies wholly above this box along Z and overlaps it across the width.</summary>
        public bool IsPassedBoxAbove(OrientedXYZBox box)
        {
            if (box == null)
            {
                return false;
            }
            GetRange(_z, out _, out double top);
            box.GetExtent(_z, out double otherBottom, out _);
            GetRange(_width, out double min, out double max);
            box.GetExtent(_width, out double otherMin, out double otherMax);
            return otherBottom >= top - Tolerance && otherMin < max - Tolerance && otherMax > min + Tolerance;
        }

        /// <summary>
        /// How far the curve's middle lies from the nearer of the box's two faces across direction,
        /// and the unit vector from the curve towards that face.
        /// </summary>
        public static Tuple<double, XYZ> GetDeltaBetweenBoxAndCurve(Curve curve, OrientedXYZBox box, XYZ direction)
        {
            XYZ axis = direction.Normalize();
            double middle = curve.Evaluate(0.5, true).DotProduct(axis);
            box.GetExtent(axis, out double min, out double max);
            double toMax = max - middle;
            double toMin = middle - min;
            return toMax <= toMin ? Tuple.Create(Math.Abs(toMax), axis) : Tuple.Create(Math.Abs(toMin), axis.Negate());
        }

        /// <summary>Draws the box's twelve edges as model lines, to see it in the model.</summary>
        public void DrawBox(Document doc)
        {
            List<XYZ> corners = GetCorners();
            int[,] edges = { { 0, 1 }, { 1, 3 }, { 3, 2 }, { 2, 0 }, { 4, 5 }, { 5, 7 }, { 7, 6 }, { 6, 4 }, { 0, 4 }, { 1, 5 }, { 2, 6 }, { 3, 7 } };
            for (int i = 0; i < edges.GetLength(0); i++)
            {
                XYZ a = corners[edges[i, 0]];
                XYZ b = corners[edges[i, 1]];
                if (a.DistanceTo(b) < 1e-6)
                {
                    continue;
                }
                XYZ direction = (b - a).Normalize();
                XYZ normal = direction.CrossProduct(PerpendicularTo(direction)).Normalize();
                doc.Create.NewModelCurve(Line.CreateBound(a, b), SketchPlane.Create(doc, Plane.CreateByNormalAndOrigin(normal, a)));
            }
        }

        private List<XYZ> GetCorners()
        {
            GetRange(_facing, out double f0, out double f1);
            GetRange(_width, out double w0, out double w1);
            GetRange(_z, out double z0, out double z1);
            var corners = new List<XYZ>();
            foreach (double z in new[] { z0, z1 })
            {
                foreach (double f in new[] { f0, f1 })
                {
                    foreach (double w in new[] { w0, w1 })
                    {
                        corners.Add(_facing * f + _width * w + _z * z);
                    }
                }
            }
            return corners;
        }

        /// <summary>The box's extent along any direction, from its eight corners.</summary>
        private void GetExtent(XYZ axis, out double min, out double max)
        {
            List<double> values = GetCorners().Select(x => x.DotProduct(axis)).ToList();
            min = values.Min();
            max = values.Max();
        }

        /// <summary>The extent along one of the box's own axes, which its four points give.</summary>
        private void GetRange(XYZ axis, out double min, out double max)
        {
            double[] values = { P1.DotProduct(axis), P2.DotProduct(axis), P3.DotProduct(axis), P4.DotProduct(axis) };
            min = values.Min();
            max = values.Max();
        }

        private static bool Inside(double value, double min, double max, bool includeEdge)
        {
            return includeEdge ? value >= min - Tolerance && value <= max + Tolerance : value > min + Tolerance && value < max - Tolerance;
        }

        private static XYZ PerpendicularTo(XYZ vector)
        {
            XYZ other = Math.Abs(vector.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            return vector.CrossProduct(other).Normalize();
        }
    }
}
