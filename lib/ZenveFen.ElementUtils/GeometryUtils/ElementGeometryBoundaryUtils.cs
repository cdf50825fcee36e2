using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.GeometryUtils
{
    /// <summary>
    /// The extreme points of elements' and curves' geometry measured along directions.
    /// </summary>
    public static class ElementGeometryBoundaryUtils
    {
        /// <summary>
        /// The points of the element's geometry that lie first and last along the direction; null
        /// when it has no geometry.
        /// </summary>
        public static void GetMostDistantPointsOfElement(this Element element, XYZ direction, out XYZ first, out XYZ last)
        {
            GetMostDistantPoints(element.GetAllPointsInGeometry(), direction, null, null, out first, out last);
        }

        /// <summary>
        /// The point of the element's geometry that lies farthest along the direction; null when it
        /// has no geometry.
        /// </summary>
        public static XYZ GetMostDistantPointOfElement(this Element element, XYZ direction)
        {
            GetMostDistantPoints(element.GetAllPointsInGeometry(), direction, null, null, out XYZ first, out XYZ last);
            return last;
        }

        /// <summary>
        /// The points of the element's geometry that lie first and last along the direction; ties are
        /// broken along the normal, then along the third direction.
        /// </summary>
        public static void GetMostDistantPointsOfElement(this Element element, XYZ direction, XYZ normal, XYZ thirdDirection, out XYZ first, out XYZ last)
        {
            GetMostDistantPoints(element.GetAllPointsInGeometry(), direction, normal, thirdDirection, out first, out last);
        }

        /// <summary>
        /// The first and last points of the element's geometry along the first direction (min1, max1)
        /// and along the third (min2, max2); ties are broken along the normal.
        /// </summary>
        public static void GetMostDistantPointsOfElement(this Element element, XYZ firstDirection, XYZ normal, XYZ thirdDirection,
            out XYZ min1, out XYZ max1, out XYZ min2, out XYZ max2)
        {
            var points = element.GetAllPointsInGeometry();
            GetMostDistantPoints(points, firstDirection, normal, thirdDirection, out min1, out max1);
            GetMostDistantPoints(points, thirdDirection, normal, firstDirection, out min2, out max2);
        }

        /// <summary>The end points of the curves that lie farthest and closest along the vector.</summary>
        public static void GetMostDistantPointsOfCurves(Document doc, List<Curve> curves, XYZ vector, ref XYZ farthest, ref XYZ closest)
        {
            var points = curves.Where(c => c != null).SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            GetMostDistantPoints(points, vector, null, null, out closest, out farthest);
        }

        /// <summary>The point of the elements' geometry that lies first along the direction; null when they have none.</summary>
        public static XYZ GetFirstPointByDirection<T>(List<T> elements, XYZ direction) where T : Element
        {
            GetMostDistantPoints(elements.GetAllPointsInGeometry(), direction, null, null, out XYZ first, out XYZ _);
            return first;
        }

        /// <summary>How far the element's geometry reaches along the direction; 0 when it has none.</summary>
        public static double GetElementDimensionFromGeometry(Element element, XYZ direction)
        {
            GetMostDistantPoints(element.GetAllPointsInGeometry(), direction, null, null, out XYZ first, out XYZ last);
            return first == null ? 0 : (last - first).DotProduct(direction.Normalize());
        }

        /// <summary>
        /// The outermost of the points to the left and right (along leftToRight) and at the bottom
        /// and top (along bottomToTop); all null when there are no points.
        /// </summary>
        public static (XYZ Left, XYZ Right, XYZ Bottom, XYZ Top) GetMostDistantPoints(List<XYZ> points, XYZ leftToRight, XYZ bottomToTop)
        {
            GetMostDistantPoints(points, leftToRight, bottomToTop, null, out XYZ left, out XYZ right);
            GetMostDistantPoints(points, bottomToTop, leftToRight, null, out XYZ bottom, out XYZ top);
            return (left, right, bottom, top);
        }

        private static void GetMostDistantPoints(List<XYZ> points, XYZ direction, XYZ normal, XYZ thirdDirection, out XYZ first, out XYZ last)
        {
            first = null;
            last = null;
            if (points == null || points.Count == 0 || direction == null)
            {
                return;
            }
            var ordered = points
                .OrderBy(p => System.Math.Round(p.DotProduct(direction), 9))
                .ThenBy(p => normal == null ? 0 : System.Math.Round(p.DotProduct(normal), 9))
                .ThenBy(p => thirdDirection == null ? 0 : System.Math.Round(p.DotProduct(thirdDirection), 9))
                .ToList();
            first = ordered.First();
            last = ordered.Last();
        }
    }
}
