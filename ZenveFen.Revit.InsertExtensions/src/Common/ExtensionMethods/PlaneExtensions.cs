/*
 * Gives a point's unsigned distance from a plane as the length from the point to its projection
 * onto that plane.
 */
using ZenveFen.Geometry;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class PlaneExtensions
    {
        public static double DistanceTo(this Plane plane, XYZ point)
        {
            return point.DistanceTo(ProjectionUtils.PointProjectionOnPlane(plane, point));
        }
    }
}
