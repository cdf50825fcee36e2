using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Extensions
{
    public static class VectorExtentions
    {
        /// <summary>
        /// The angle turned from the first vector to the second about the plane's normal (see
        /// AngleUtils.GetAngleOnPlane).
        /// </summary>
        public static double GetAngleOnPlane(this XYZ vector1, XYZ vector2, Plane plane, bool minAngle, bool signed = false, bool projectOnPlane = false)
        {
            return vector1.GetAngleOnPlane(vector2, plane.Normal, minAngle, signed, projectOnPlane);
        }
    }
}
