using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    public static class VectorUtils
    {
        private const double Tolerance = 1e-6;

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
