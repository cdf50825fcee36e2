using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Helpers for Revit lines.
    /// </summary>
    public static class LineUtils
    {
        public static Line NewLineUnbound(XYZ origin, XYZ direction)
        {
            return Line.CreateUnbound(origin, direction);
        }

        /// <summary>
        /// True for a line that runs along Z.
        /// </summary>
        public static bool IsLineVertical(this Line line)
        {
            return Math.Abs(Math.Abs(line.Direction.Normalize().Z) - 1) < 1e-9;
        }

        /// <summary>
        /// True when the point, projected onto the line, falls between its ends.
        /// </summary>
        public static bool IsPointInBoundLimits(XYZ point, Line line)
        {
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            double along = (point - start).DotProduct((end - start).Normalize());
            return along >= -1e-9 && along <= start.DistanceTo(end) + 1e-9;
        }

        /// <summary>
        /// Two bound lines are equal when their ends coincide, in the same or in reversed order.
        /// Two unbound lines are equal when they lie on one infinite line. A bound line never equals
        /// an unbound one.
        /// </summary>
        public static bool AreLinesEqual(Line line1, Line line2)
        {
            if (ReferenceEquals(line1, line2)) return true;
            if (line1 == null || line2 == null) return false;
            if (line1.IsBound != line2.IsBound) return false;

            if (!line1.IsBound)
            {
                return line1.Direction.CrossProduct(line2.Direction).IsZeroLength()
                    && line2.Origin.Subtract(line1.Origin).CrossProduct(line1.Direction).IsZeroLength();
            }

            XYZ start1 = CurveUtils.GetEndPoint(line1, 0), end1 = CurveUtils.GetEndPoint(line1, 1);
            XYZ start2 = CurveUtils.GetEndPoint(line2, 0), end2 = CurveUtils.GetEndPoint(line2, 1);
            return (start1.IsAlmostEqualTo(start2) && end1.IsAlmostEqualTo(end2))
                || (start1.IsAlmostEqualTo(end2) && end1.IsAlmostEqualTo(start2));
        }

        /// <summary>
        /// The midpoint of the bound line.
        /// </summary>
        public static XYZ GetCenter(Line line)
        {
            return (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2;
        }

        public static Line NewLineBound(XYZ startPoint, XYZ endPoint)
        {
            return Line.CreateBound(startPoint, endPoint);
        }

        /// <summary>
        /// Moves the start back by startExtension and the end on by endExtension, along the line's
        /// direction. A negative value shortens that end.
        /// </summary>
        public static Line LengthenLine(this Line line, double startExtension, double endExtension)
        {
            var direction = line.Direction;
            return NewLineBound(line.GetEndPoint(0) - direction * startExtension, line.GetEndPoint(1) + direction * endExtension);
        }

        /// <summary>
        /// The start (index 0) or end (index 1) point of a bound line.
        /// </summary>
        public static XYZ GetEndPoint(Line line, int index)
        {
            return line.GetEndPoint(index);
        }

        /// <summary>
        /// The shortest distance between two bound lines, without sign; 0 when they meet.
        /// </summary>
        public static double Distance(Curve line1, Curve line2)
        {
            if (line1.Intersect(line2) != SetComparisonResult.Disjoint)
                return 0;
            return Math.Min(Math.Min(line1.Distance(line2.GetEndPoint(0)), line1.Distance(line2.GetEndPoint(1))),
                Math.Min(line2.Distance(line1.GetEndPoint(0)), line2.Distance(line1.GetEndPoint(1))));
        }
    }
}
