using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Angles between lines, and between lines and planes, in radians.
    /// </summary>
    public static class AngleUtils
    {
        /// <summary>
        /// The angle between the directions of the two lines, from 0 to pi; lines at 120 degrees give
        /// 2pi/3, not its acute supplement.
        /// </summary>
        public static double CurveAngle(Line line1, Line line2)
        {
            return line1.Direction.AngleTo(line2.Direction);
        }

        /// <summary>
        /// The slope of the line: its angle with a horizontal plane, from 0 (level) to pi/2 (plumb).
        /// </summary>
        public static double GetAngleWithHorizontalPlain(Line line)
        {
            return GetAngleWithPlain(line, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero), false);
        }

        /// <summary>
        /// The angle between the line and the plane, from 0 (in or along the plane) to pi/2 (along
        /// its normal). Signed, it is negative when the line runs against the plane's normal.
        /// </summary>
        public static double GetAngleWithPlain(this Line line, Plane plane, bool signed)
        {
            double sine = line.Direction.Normalize().DotProduct(plane.Normal.Normalize());
            sine = Math.Max(-1.0, Math.Min(1.0, sine));
            double angle = Math.Asin(sine);
            return signed ? angle : Math.Abs(angle);
        }

        /// <summary>
        /// The angle between the element's location line and the plane, from 0 to pi/2.
        /// </summary>
        public static double GetAngleWithPlain(this Element element, Plane plane)
        {
            return GetAngleWithPlain(element.GetLocationCurveLine(), plane, false);
        }

        /// <summary>
        /// Turns an angle measured round a full turn (0 to 2pi) into the angle between the two
        /// directions (0 to pi): 3pi/2 gives pi/2.
        /// </summary>
        public static double RecalculateAngle(double angle)
        {
            return angle > Math.PI ? 2 * Math.PI - angle : angle;
        }

        private const double AngleTolerance = 1e-6;

        /// <summary>
        /// The angle between the lines that carry the two vectors, from 0 to pi/2: vectors at 120
        /// degrees give pi/3.
        /// </summary>
        public static double GetMinAngle(this XYZ vector1, XYZ vector2)
        {
            double angle = vector1.AngleTo(vector2);
            return Math.Min(angle, Math.PI - angle);
        }

        /// <summary>
        /// The angle between the two vectors, from 0 to pi.
        /// </summary>
        public static double GetRealAngle(XYZ vector1, XYZ vector2)
        {
            return vector1.AngleTo(vector2);
        }

        /// <summary>
        /// The angle between the lines of the two vectors seen along the normal (both laid onto the
        /// plane of that normal), from 0 to pi/2.
        /// </summary>
        public static double GetMinAngleOnPlane(XYZ vector1, XYZ vector2, XYZ normal)
        {
            var n = normal.Normalize();
            return GetMinAngle(vector1 - n * vector1.DotProduct(n), vector2 - n * vector2.DotProduct(n));
        }

        /// <summary>
        /// The angle turned from the first vector to the second about the normal, from 0 to 2pi.
        /// </summary>
        public static double GetAngleOnPlane(this XYZ vector1, XYZ vector2, XYZ normal)
        {
            return vector1.AngleOnPlaneTo(vector2, normal);
        }

        /// <summary>The angle between the vectors, from 0 to pi.</summary>
        public static double GetAngle(this XYZ vector1, XYZ vector2)
        {
            return vector1.AngleTo(vector2);
        }

        /// <summary>
        /// The slope of the curve (start to end) against a level plane, from 0 to pi/2.
        /// </summary>
        public static double SlopeAngle(Curve curve)
        {
            return SlopeAngle(curve.GetEndPoint(1) - curve.GetEndPoint(0));
        }

        public static double SlopeAngle(this XYZ vector)
        {
            return Math.Asin(Math.Min(1.0, Math.Abs(vector.Normalize().Z)));
        }

        public static bool IsAnglePerpendicular(double angle)
        {
            return Math.Abs(Math.Abs(Math.IEEERemainder(angle, Math.PI)) - Math.PI / 2) < AngleTolerance;
        }

        public static bool Is0Or180(double angle)
        {
            return Math.Abs(Math.IEEERemainder(angle, Math.PI)) < AngleTolerance;
        }

        /// <summary>True for an angle of 0, pi or 2pi (in radians), within the tolerance.</summary>
        public static bool Is0Or180Or360Angle(this double angle)
        {
            return Is0Or180(angle);
        }

        public static bool IsAngle90(double angle)
        {
            return Math.Abs(angle - Math.PI / 2) < AngleTolerance;
        }

        public static bool IsAngle0(double angle)
        {
            return Math.Abs(angle) < AngleTolerance;
        }
    

        /// <summary>
        /// The angle turned from the first vector to the second about the normal: from 0 to 2pi,
        /// from -pi to pi when signed, or, with minAngle, the angle between their lines (0 to pi/2).
        /// With projectOnPlane both vectors are first laid onto the plane of the normal.
        /// </summary>
        public static double GetAngleOnPlane(this XYZ vector1, XYZ vector2, XYZ normal, bool minAngle, bool signed = false, bool projectOnPlane = false)
        {
            if (projectOnPlane)
            {
                var n = normal.Normalize();
                vector1 = vector1 - n * vector1.DotProduct(n);
                vector2 = vector2 - n * vector2.DotProduct(n);
            }
            if (minAngle)
                return GetMinAngle(vector1, vector2);
            double angle = vector1.AngleOnPlaneTo(vector2, normal);
            return signed && angle > Math.PI ? angle - 2 * Math.PI : angle;
        }

        /// <summary>
        /// The slope of the vector against the plane of the given normal (cutPlaneNormal), as seen
        /// on the plane of planeNormal: the angle from the trace of that plane to the vector, both
        /// laid onto the plane of planeNormal, from -pi/2 to pi/2. 0 without a cut plane.
        /// </summary>
        public static double GetMinSlopeWithSignOnPlaneV2(XYZ vector, XYZ cutPlaneNormal, XYZ planeNormal)
        {
            if (vector == null || cutPlaneNormal == null || planeNormal == null)
                return 0;
            var n = planeNormal.Normalize();
            var v = vector - n * vector.DotProduct(n);
            var trace = (cutPlaneNormal - n * cutPlaneNormal.DotProduct(n)).CrossProduct(n);
            if (v.IsZeroLength() || trace.IsZeroLength())
                return 0;
            return Math.IEEERemainder(trace.AngleOnPlaneTo(v, n), Math.PI);
        }

        /// <summary>
        /// The slope of the curve (start to end) against a level plane: from 0 to pi/2, or, signed,
        /// negative when it runs down.
        /// </summary>
        public static double GetAngleWithHorizontalPlain(Curve curve, bool signed)
        {
            return GetAngleWithPlain(Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1)), Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero), signed);
        }
}
}
