using Autodesk.Revit.DB;
using SXYZ = ZenveFen.Revit.Extentions.Serialization.XYZ;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A line or a bound arc kept as plain points, so the XML serializer can write it with the
    /// frame: a line by its end points, an arc by its end points and the point at its middle.
    /// </summary>
    public class SerializableCurve
    {
        public SerializableCurve()
        {
        }

        public SerializableCurve(Curve curve)
        {
            SetCurve(curve);
        }

        public SXYZ StartPoint { get; set; }

        public SXYZ EndPoint { get; set; }

        /// <summary>The point at the middle of an arc; null for a line.</summary>
        public SXYZ MiddlePoint { get; set; }

        public void SetCurve(Curve curve)
        {
            if (curve == null)
            {
                StartPoint = EndPoint = MiddlePoint = null;
                return;
            }
            StartPoint = new SXYZ(curve.GetEndPoint(0));
            EndPoint = new SXYZ(curve.GetEndPoint(1));
            MiddlePoint = curve is Arc ? new SXYZ(curve.Evaluate(0.5, true)) : null;
        }

        /// <summary>The curve, or null when nothing was stored.</summary>
        public Curve GetCurve()
        {
            if (StartPoint == null || EndPoint == null)
            {
                return null;
            }
            if (MiddlePoint != null)
            {
                return CreateArc(StartPoint.GetXYZ(), EndPoint.GetXYZ(), MiddlePoint.GetXYZ());
            }
            return GetLine();
        }

        /// <summary>The line between the end points (for an arc, its chord).</summary>
        public Line GetLine()
        {
            if (StartPoint == null || EndPoint == null)
            {
                return null;
            }
            return Line.CreateBound(StartPoint.GetXYZ(), EndPoint.GetXYZ());
        }

        /// <summary>The arc through three points: its center is where the chords' bisectors meet.</summary>
        private static Curve CreateArc(XYZ start, XYZ end, XYZ middle)
        {
            XYZ normal = (middle - start).CrossProduct(end - start);
            if (normal.IsZeroLength())
            {
                return Line.CreateBound(start, end);
            }
            normal = normal.Normalize();
            XYZ a = start - middle;
            XYZ b = end - middle;
            XYZ axb = a.CrossProduct(b);
            XYZ center = middle + (b * a.DotProduct(a) - a * b.DotProduct(b)).CrossProduct(axb) / (2 * axb.DotProduct(axb));
            double radius = center.DistanceTo(start);
            XYZ xAxis = (start - center).Normalize();
            XYZ yAxis = normal.CrossProduct(xAxis).Normalize();
            double endAngle = AngleOf(end - center, xAxis, yAxis);
            return Arc.Create(center, radius, 0, endAngle, xAxis, yAxis);
        }

        private static double AngleOf(XYZ v, XYZ xAxis, XYZ yAxis)
        {
            double angle = System.Math.Atan2(v.DotProduct(yAxis), v.DotProduct(xAxis));
            return angle <= 0 ? angle + 2 * System.Math.PI : angle;
        }
    }
}
