using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Comparing points.
    /// </summary>
    public static class PointUtils
    {
        /// <summary>
        /// True when, beside the point's own place, another of the points lies within the
        /// tolerance of it measured along the direction.
        /// </summary>
        public static bool IsInsideTolerance(XYZ point, double tolerance, XYZ direction, List<XYZ> points)
        {
            return points.Count(p => Math.Abs((p - point).DotProduct(direction)) <= tolerance) > 1;
        }
    }
}
