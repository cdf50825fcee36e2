using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    public static class VectorUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The vector from the first point to the second.
        /// </summary>
        public static XYZ GetVector(this XYZ from, XYZ to)
        {
            return to - from;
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
        public static bool IsVectorsPerpendicular(XYZ vector1, XYZ vector2)
        {
            return System.Math.Abs(vector1.Normalize().DotProduct(vector2.Normalize())) < Tolerance;
        }

        /// <summary>
        /// True when the vectors, of any length, point the same way or opposite ways.
        /// </summary>
        public static bool AreParallel(XYZ vector1, XYZ vector2)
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

        /// <summary>
        /// True when the vector has a component along the side direction greater than the tolerance.
        /// </summary>
        public static bool IsVectorPointingToSide(XYZ vector, XYZ side, double tolerance)
        {
            return vector.DotProduct(side) > tolerance;
        }

        /// <summary>
        /// True when both vectors are given and equal within the tolerance.
        /// </summary>
        public static bool IsVectorsEqual(XYZ vector1, XYZ vector2)
        {
            return vector1 != null && vector2 != null && vector1.IsAlmostEqualTo(vector2, Tolerance);
        }
    }
}
