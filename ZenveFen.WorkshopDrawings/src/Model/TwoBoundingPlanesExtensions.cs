/*
 * Builds a TwoBoundingPlanes along one direction from several elements, a single element, a face
 * or raw points. Each path gathers geometry points and ends in GetFromPointsByDirection, which
 * places both planes with normal equal to the direction through the first and last sorted points.
 * Exceptions are swallowed, so a failure gives null.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;

namespace ZenveFen.WorkshopDrawings.Model
{
    public static class TwoBoundingPlanesExtensions
    {
        public static TwoBoundingPlanes GetFromElementsByDirection<T>(List<T> elements, XYZ direction) where T : Element
        {
            try
            {
                var points = elements.GetAllPointsInGeometry();
                return GetFromPointsByDirection(points, direction);
            }
            catch
            {
                // ignored
            }
            
            return null;
        }
        
        /// <summary>
        /// A null list returns null. Otherwise the result has one entry per element in the same
        /// order, and elements that fail give null entries.
        /// </summary>
        public static List<TwoBoundingPlanes> GetManyFromElementsByDirection<T>(List<T> elements, XYZ direction) where T : Element
        {
            if (elements == null) return null;
            return elements.Select(e => GetFromElementByDirection(e, direction)).ToList();
        }

        public static TwoBoundingPlanes GetFromElementByDirection(this Element element, XYZ direction)
        {
            try
            {
                var points = element.GetAllPointsInGeometry();
                return GetFromPointsByDirection(points, direction);
            }
            catch
            {
                // ignored
            }
            
            return null;
        }
        
        /// <summary>
        /// Shares its name with the Element overload, and the receiver type picks which one runs.
        /// </summary>
        public static TwoBoundingPlanes GetFromElementByDirection(this Face face, XYZ direction)
        {
            try
            {
                var points = face.GetAllPointsInGeometry();
                return GetFromPointsByDirection(points, direction);
            }
            catch
            {
                // ignored
            }
            
            return null;
        }
        
        /// <summary>
        /// The caller's list is sorted in place. Both normals equal the direction, unlike the
        /// outward-facing negated normals used in SixBoundingPlanes.
        /// </summary>
        public static TwoBoundingPlanes GetFromPointsByDirection(List<XYZ> points, XYZ direction)
        {
            try
            {
                SixBoundingPlanes.GetMostDistinctPoints(points, direction, out var p1, out var p2);
                return new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(direction, p1),
                    Plane.CreateByNormalAndOrigin(direction, p2));
            }
            catch
            {
                // ignored
            }

            return null;
        }
    }
}
