/*
 * Builds a pair of bounding-plane pairs from a point cloud, one pair across the height direction
 * and one across the width direction. Each plane takes its pair's direction as its normal and
 * passes through the first or last point after the points are sorted along that direction. Any
 * exception, such as from plane creation when there are no points, is swallowed and null is
 * returned.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.WorkshopDrawings.Model
{
    public static class FourBoundingPlanesExtensions
    {
        public static HeightAndWidthBoundingPlanes GetFromPointsByDirection(List<XYZ> points, XYZ heightDirection, XYZ widthDirection)
        {
            try
            {
                // GetMostDistinctPoints sorts the caller's list in place, so after both calls the
                // list is left in width order.
                SixBoundingPlanes.GetMostDistinctPoints(points, heightDirection, out var heightP1, out var heightP2);
                var heightBoundingPlanes = new TwoBoundingPlanes(
                    Plane.CreateByNormalAndOrigin(heightDirection, heightP1),
                    Plane.CreateByNormalAndOrigin(heightDirection, heightP2));
                
                SixBoundingPlanes.GetMostDistinctPoints(points, widthDirection, out var widthP1, out var widthP2);
                var widthBoundingPlanes = new TwoBoundingPlanes(
                    Plane.CreateByNormalAndOrigin(widthDirection, widthP1),
                    Plane.CreateByNormalAndOrigin(widthDirection, widthP2));
            
                return new HeightAndWidthBoundingPlanes(heightBoundingPlanes, widthBoundingPlanes);
            }
            catch
            {
                // ignored
            }

            return null;
        }
    }
}
