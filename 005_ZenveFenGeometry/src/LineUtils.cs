using System;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry
{
    /// <summary>
    /// Creating lines and telling where points fall on them.
    /// </summary>
    public static class LineUtils
    {
        public static Line NewLineBound(XYZ start, XYZ end)
        {
            return Line.CreateBound(start, end);
        }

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
    }
}
