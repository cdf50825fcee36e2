using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    public static class VectorUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The unit vector from the first point to the second, as its callers compare it with
        /// directions and scale it by distances; zero where the points coincide, none where a point
        /// is missing (as the brace group layout asks for the vector to an end point not found,
        /// BraceGroupWarren).
        /// </summary>
        public static XYZ GetVector(this XYZ from, XYZ to)
        {
            return from == null || to == null ? null : (to - from).Normalize();
        }

        /// <summary>The unit vector from the curve's start to its end.</summary>
        public static XYZ GetVector(this Curve curve)
        {
            return curve.GetEndPoint(0).GetVector(curve.GetEndPoint(1));
        }

        /// <summary>The unit vector from the curve's start to its end.</summary>
        public static XYZ Direction(this Curve curve)
        {
            return curve.GetVectorOfCurve();
        }

        /// <summary>The unit vector in the plane of the given normal that is perpendicular to the vector.</summary>
        public static XYZ GetPerpendicularVectorToVectorInPlane(XYZ vector, XYZ planeNormal)
        {
            return planeNormal.CrossProduct(vector).Normalize();
        }

        /// <summary>
        /// The unit vector from the curve's start to its end.
        /// </summary>
        public static XYZ GetVectorOfCurve(this Curve curve)
        {
            return curve.GetEndPoint(0).GetVector(curve.GetEndPoint(1)).Normalize();
        }

        /// <summary>
        /// True when both vectors are given and parallel, pointing the same way or opposite ways.
        /// Their lengths do not matter.
        /// </summary>
        public static bool IsVectorsEqualAnySide(this XYZ vector1, XYZ vector2)
        {
            if (vector1 == null || vector2 == null)
                return false;
            var unit1 = vector1.Normalize();
            var unit2 = vector2.Normalize();
            return unit1.IsAlmostEqualTo(unit2, Tolerance) || unit1.IsAlmostEqualTo(unit2.Negate(), Tolerance);
        }

        public static XYZ GetCrossProduct(this XYZ vector1, XYZ vector2)
        {
            return vector1.CrossProduct(vector2);
        }

        /// <summary>
        /// True when the vectors, of any length, stand at right angles.
        /// </summary>
        public static bool IsVectorsPerpendicular(this XYZ vector1, XYZ vector2)
        {
            return System.Math.Abs(vector1.Normalize().DotProduct(vector2.Normalize())) < Tolerance;
        }

        /// <summary>
        /// True when the vectors, of any length, point the same way or opposite ways.
        /// </summary>
        public static bool AreParallel(this XYZ vector1, XYZ vector2)
        {
            return vector1.Normalize().CrossProduct(vector2.Normalize()).GetLength() < Tolerance;
        }

        /// <summary>
        /// True for a vector that points straight up or down.
        /// </summary>
        public static bool IsVertical(this XYZ vector)
        {
            return AreParallel(vector, XYZ.BasisZ);
        }

        /// <summary>True for a vector that lies level, square to the vertical.</summary>
        public static bool IsHorizontal(this XYZ vector)
        {
            return System.Math.Abs(vector.Normalize().Z) < Tolerance;
        }

        /// <summary>True for a vector that is neither level nor vertical.</summary>
        public static bool IsSlopedButNotVertical(this XYZ vector)
        {
            return !vector.IsHorizontal() && !vector.IsVertical();
        }

        /// <summary>
        /// True when the vector has a component along the side direction greater than the tolerance
        /// (a missing vector points nowhere).
        /// </summary>
        public static bool IsVectorPointingToSide(this XYZ vector, XYZ side, double tolerance = 0)
        {
            return vector?.DotProduct(side) > tolerance;
        }

        /// <summary>
        /// True when both vectors are given and equal within the tolerance.
        /// </summary>
        public static bool IsVectorsEqual(this XYZ vector1, XYZ vector2)
        {
            return PointUtils.IsTwoPointsEqual(vector1, vector2);
        }

        /// <summary>
        /// True for a vector that lies flat, with no component along Z.
        /// </summary>
        public static bool IsVectorOnZPlane(this XYZ vector)
        {
            return System.Math.Abs(vector.Z) < Tolerance;
        }

        /// <summary>
        /// True when the vectors, compared as points, are equal or opposite within the tolerance.
        /// </summary>
        public static bool IsVectorsEqualAnySideByPointCompare(this XYZ vector1, XYZ vector2, double tolerance = Tolerance)
        {
            return vector1.IsAlmostEqualTo(vector2, tolerance) || vector1.IsAlmostEqualTo(vector2.Negate(), tolerance);
        }

        /// <summary>
        /// The unit vector halfway between the two directions.
        /// </summary>
        public static XYZ GetVectorBetweenVectors(XYZ vector1, XYZ vector2)
        {
            return (vector1.Normalize() + vector2.Normalize()).Normalize();
        }

        /// <summary>
        /// The preferred direction, or its opposite, whichever points to the side of the given one;
        /// the given one when there is no preferred direction.
        /// </summary>
        public static XYZ PickVector(this XYZ preferred, XYZ side)
        {
            if (preferred == null)
            {
                return side;
            }

            return preferred.DotProduct(side) < 0 ? preferred.Negate() : preferred;
        }
        /// <summary>
        /// True when the vectors point the same way or opposite ways: their unit vectors are equal
        /// or opposite within the tolerance.
        /// </summary>
        public static bool AreEqualInAnyDirection(this XYZ vector1, XYZ vector2)
        {
            return vector1.Normalize().IsVectorsEqualAnySideByPointCompare(vector2.Normalize());
        }

        /// <summary>As AreEqualInAnyDirection, within the tolerance given.</summary>
        public static bool AreEqualInAnyDirection(this XYZ vector1, XYZ vector2, double tolerance)
        {
            return vector1.Normalize().IsVectorsEqualAnySideByPointCompare(vector2.Normalize(), tolerance);
        }

        /// <summary>
        /// The part of the vector that lies in the plane: the vector less its component along the
        /// plane's normal.
        /// </summary>
        public static XYZ GetVectorOnPlane(this XYZ vector, Plane plane)
        {
            return vector - plane.Normal * vector.DotProduct(plane.Normal);
        }

        /// <summary>
        /// The unit vector from the first point to the second as it lies in the plane.
        /// </summary>
        public static XYZ GetVectorOnPlane(XYZ from, XYZ to, Plane plane)
        {
            return (to - from).GetVectorOnPlane(plane).Normalize();
        }

        /// <summary>
        /// The unit vector from the first point to the second seen from above (its Z left out).
        /// </summary>
        public static XYZ Get2DVector(this XYZ from, XYZ to)
        {
            return new XYZ(to.X - from.X, to.Y - from.Y, 0).Normalize();
        }

        /// <summary>The unit vector seen from above (its Z left out).</summary>
        public static XYZ Get2DVector(this XYZ vector)
        {
            return Get2DVector(XYZ.Zero, vector);
        }

        /// <summary>
        /// The unit vector from the curve's start to its end seen from above (its Z left out).
        /// </summary>
        public static XYZ Get2DVector(this Curve curve)
        {
            return Get2DVector(curve.GetEndPoint(0), curve.GetEndPoint(1));
        }

        /// <summary>
        /// The direction the wall's exterior faces; with flipped false, the side it faced before it
        /// was flipped.
        /// </summary>
        public static XYZ GetWallNormal(this Wall wall, bool flipped = true)
        {
            var orientation = wall.Orientation;
            return !flipped && wall.Flipped ? orientation.Negate() : orientation;
        }

        /// <summary>
        /// True when the first point lies farther along the direction than the second.
        /// </summary>
        public static bool IsPointGreatherThenInVector(XYZ point, XYZ other, XYZ direction)
        {
            return (point - other).DotProduct(direction) > Tolerance;
        }

        /// <summary>
        /// True when the vector has no length or points the way of the other.
        /// </summary>
        public static bool IsVectorsEqualOrZero(this XYZ vector, XYZ other)
        {
            return IsZero(vector) || vector.Normalize().IsAlmostEqualTo(other.Normalize(), Tolerance);
        }

        public static bool IsZero(XYZ vector)
        {
            return vector.GetLength() < Tolerance;
        }

        /// <summary>
        /// How far apart the points lie measured along the vector, without sign; the default when a
        /// point or the vector is missing.
        /// </summary>
        public static double GetDistanceByVector(XYZ point1, XYZ point2, XYZ vector, double defaultValue)
        {
            if (point1 == null || point2 == null || vector == null || IsZero(vector)) return defaultValue;
            return Math.Abs((point2 - point1).DotProduct(vector.Normalize()));
        }
    

        /// <summary>
        /// The unit vector of the curve (start to end), turned round where needed so that it points
        /// to positive X, or, square to X, to positive Y, or else up: a curve and its reverse give
        /// the same vector.
        /// </summary>
        public static XYZ GetVectorOfCurveByToPositiveDirection(this Curve curve)
        {
            XYZ vector = curve.GetVectorOfCurve();
            double key = Math.Abs(vector.X) > Tolerance ? vector.X : Math.Abs(vector.Y) > Tolerance ? vector.Y : vector.Z;
            return key < 0 ? vector.Negate() : vector;
        }

        /// <summary>
        /// Parallel, either way, within the tolerance.
        /// </summary>
        public static bool IsCollinearVectors(this XYZ vector1, XYZ vector2, double tolerance = 1e-4)
        {
            return vector1.Normalize().CrossProduct(vector2.Normalize()).GetLength() <= tolerance;
        }

        /// <summary>
        /// The cross-section axes of a curve-based element: side (level, direction × Z, as 010's copy,
        /// Curves.GetVectorsOfElementCrossSection, has it) and top (up, square to both); X and Y for a vertical one.
        /// Left as they are for other elements.
        /// </summary>
        public static void GetVectorsOfElementCrossSection(Element element, ref XYZ vectorX, ref XYZ vectorY)
        {
            Line line = (element?.Location as LocationCurve)?.Curve as Line;
            if (line == null)
            {
                return;
            }

            XYZ direction = line.Direction;
            if (direction.IsVertical())
            {
                vectorX = XYZ.BasisX;
                vectorY = XYZ.BasisY;
                return;
            }

            vectorX = direction.CrossProduct(XYZ.BasisZ).Normalize();
            vectorY = vectorX.CrossProduct(direction).Normalize();
        }
}
}
