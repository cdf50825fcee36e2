using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Curves are equal when they have the same end points, in either order.
    /// </summary>
    public class CurveComparer : IEqualityComparer<Curve>
    {
        public bool Equals(Curve curve1, Curve curve2)
        {
            if (curve1 == null || curve2 == null)
            {
                return ReferenceEquals(curve1, curve2);
            }
            return curve1.IsCurvesEqualAnyDirection(curve2);
        }

        public int GetHashCode(Curve curve)
        {
            // Equality allows a tolerance, so end points that round differently must not part
            // equal curves: all curves share one hash and Equals decides.
            return 0;
        }
    }
}
