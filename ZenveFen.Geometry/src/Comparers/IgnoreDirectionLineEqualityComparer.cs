/*
 * Compares Revit lines by their end points through PointEqualityComparer, so a line and its
 * reverse count as equal.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Comparers
{
    /// <summary>
    /// Lines are equal when they have the same end points, in either order.
    /// </summary>
    public class IgnoreDirectionLineEqualityComparer : IEqualityComparer<Line>
    {
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer = new PointEqualityComparer();

        public bool Equals(Line line1, Line line2)
        {
            XYZ start1 = line1.GetEndPoint(0), end1 = line1.GetEndPoint(1);
            XYZ start2 = line2.GetEndPoint(0), end2 = line2.GetEndPoint(1);

            return (_pointEqualityComparer.Equals(start1, start2) && _pointEqualityComparer.Equals(end1, end2))
                || (_pointEqualityComparer.Equals(start1, end2) && _pointEqualityComparer.Equals(end1, start2));
        }

        public int GetHashCode(Line line)
        {
            // XOR does not depend on order, so a reversed line hashes the same, as Equals
            // requires. This holds only insofar as PointEqualityComparer hashes the points it
            // treats as equal alike.
            return _pointEqualityComparer.GetHashCode(line.GetEndPoint(0)) ^ _pointEqualityComparer.GetHashCode(line.GetEndPoint(1));
        }
    }
}
