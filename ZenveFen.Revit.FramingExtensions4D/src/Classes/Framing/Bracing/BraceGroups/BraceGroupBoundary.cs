using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>The two members of a frame that a group of braces is laid between, with their location lines.</summary>
    public class BraceGroupBoundary
    {
        public BraceGroupBoundary(FamilyInstance side1, FamilyInstance side2)
        {
            Side1 = side1;
            Side2 = side2;
            Line1 = LineOf(side1);
            Line2 = LineOf(side2);
        }

        public FamilyInstance Side1 { get; }

        public FamilyInstance Side2 { get; }

        public Line Line1 { get; protected set; }

        public Line Line2 { get; protected set; }

        /// <summary>The UniqueIds of the members that bound the group.</summary>
        public virtual List<string> GetBoundaryUids()
        {
            return new[] { Side1, Side2 }.Where(x => x != null).Select(x => x.UniqueId).ToList();
        }

        /// <summary>Makes both lines run the way of direction (a line running against it is reversed).</summary>
        public void OrientAlong(XYZ direction)
        {
            Line1 = Oriented(Line1, direction);
            Line2 = Oriented(Line2, direction);
        }

        protected static Line LineOf(FamilyInstance member)
        {
            return (member?.Location as LocationCurve)?.Curve as Line;
        }

        private static Line Oriented(Line line, XYZ direction)
        {
            if (line == null || direction == null || line.Direction.DotProduct(direction) >= 0)
            {
                return line;
            }
            return Line.CreateBound(line.GetEndPoint(1), line.GetEndPoint(0));
        }
    }
}
