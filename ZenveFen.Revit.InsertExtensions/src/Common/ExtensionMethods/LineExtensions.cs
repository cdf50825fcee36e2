/*
 * Adds line helpers: the midpoint, and a test for whether a point sits on either end within the
 * shared four-decimal comparer.
 */
using ZenveFen.Geometry;
using ZenveFen.Revit.InsertExtensions.Common.EqualityComparers;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class LineExtensions
    {
        /// <summary>
        /// Built once in the static constructor and shared by every call, so all end-point tests
        /// use the same four-decimal rounding.
        /// </summary>
        private static IEqualityComparer<double> _doubleEqualityComparer;

        static LineExtensions()
        {
            _doubleEqualityComparer = new DoubleEqualityComparer();
        }

        public static XYZ GetCenter(this Line line)
        {
            return LineUtils.GetCenter(line);
        }

        public static bool IsPointOnAnyEnd(this Line line, XYZ point)
        {
            // A distance of 0.00004 rounds to 0 and counts as on the end, while 0.0001 does not.
            return _doubleEqualityComparer.Equals(line.GetEndPoint(0).DistanceTo(point), 0)
                || _doubleEqualityComparer.Equals(line.GetEndPoint(1).DistanceTo(point), 0);
        }
    }
}
