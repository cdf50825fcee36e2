/*
 * Treats two PointElementAndCurve entries as equal when their points lie within 0.0001, ignoring
 * element and curve.
 */
using ZenveFen.ElementUtils.StorageClasses;
using System.Collections.Generic;

namespace ZenveFen.Revit.InsertExtensions
{
    public class PointComperer : IEqualityComparer<PointElementAndCurve>
    {
        /// <summary>
        /// Comarer for intersection points
        /// </summary>
        public bool Equals(PointElementAndCurve x, PointElementAndCurve y)
        {
            return x.Point.IsAlmostEqualTo(y.Point, 0.0001);
        }

        public int GetHashCode(PointElementAndCurve obj)
        {
            // The hash comes from the three coordinates formatted to at most four decimals.
            return string.Format("{0:#.####}{1:#.####}{2:#.####}", obj.Point.X, obj.Point.Y, obj.Point.Z).GetHashCode();
        }
    }
}
