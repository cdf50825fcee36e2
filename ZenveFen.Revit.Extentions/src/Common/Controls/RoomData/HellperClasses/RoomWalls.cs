using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>
    /// The walls that bound rooms.
    /// </summary>
    public static class RoomWalls
    {
        /// <summary>
        /// The whole stretch of the room's boundary along the wall: from the first to the last end
        /// of the segments that the wall forms, which other elements may cut into pieces. Null
        /// when the wall does not bound the room.
        /// </summary>
        public static Line GetBoundaryLineFull(SpatialElement room, Wall wall)
        {
            List<Curve> curves = room.GetBoundarySegments(new SpatialElementBoundaryOptions())
                .SelectMany(loop => loop)
                .Where(s => s.ElementId == wall.Id)
                .Select(s => s.GetCurve())
                .ToList();
            if (curves.Count == 0) return null;
            XYZ origin = curves[0].GetEndPoint(0);
            XYZ direction = (curves[0].GetEndPoint(1) - origin).Normalize();
            List<XYZ> ends = curves.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) })
                .OrderBy(p => (p - origin).DotProduct(direction))
                .ToList();
            return Line.CreateBound(ends.First(), ends.Last());
        }
    }
}
