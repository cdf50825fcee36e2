using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.Comparers;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Curves are equal when they have the same end points, in either order.
    /// </summary>
    public class CurveComparer : IEqualityComparer<Curve>
    {
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer = new PointEqualityComparer();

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
            return _pointEqualityComparer.GetHashCode(curve.GetEndPoint(0)) ^ _pointEqualityComparer.GetHashCode(curve.GetEndPoint(1));
        }
    }
}
