using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Comparers
{
    /// <summary>
    /// Points are equal when they are almost equal (Revit's tolerance). All points share one hash, so
    /// that points within the tolerance of each other always meet in grouping.
    /// </summary>
    public class XYZEqualityComparer : IEqualityComparer<XYZ>
    {
        public bool Equals(XYZ x, XYZ y)
        {
            if (x == null || y == null)
                return x == y;
            return x.IsAlmostEqualTo(y);
        }

        public int GetHashCode(XYZ obj)
        {
            return 0;
        }
    }
}
