/*
 * Describes the boundary of a brace group closed by four framing members: two sides, handled by
 * the base class, plus a bottom and a top. GetBoundaryUids gathers the unique ids of all present
 * members. TrimSideBoundariesToTopBottom projects each member's bounding box onto the frame's
 * bottom-to-top direction. It then moves the ends of both side lines so that the lines run between
 * the bottom member's upper face and the top member's lower face. A missing member or box leaves
 * the matching end of the lines as it was.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>A group of braces laid in the field between two side members and a bottom and a top member.</summary>
    public class FourSidesBraceGroupBoundary : BraceGroupBoundary
    {
        public FourSidesBraceGroupBoundary(FamilyInstance side1, FamilyInstance side2, FamilyInstance bottom, FamilyInstance top)
            : base(side1, side2)
        {
            Bottom = bottom;
            Top = top;
        }

        public FamilyInstance Bottom { get; }

        public FamilyInstance Top { get; }

        public override List<string> GetBoundaryUids()
        {
            List<string> uids = base.GetBoundaryUids();
            // Null members are skipped, so a boundary without a bottom or top still yields only
            // the ids it has.
            uids.AddRange(new[] { Bottom, Top }.Where(x => x != null).Select(x => x.UniqueId));
            return uids;
        }

        /// <summary>
        /// The side lines run bottom to top, from the bottom member's upper face to the top
        /// member's lower face.
        /// </summary>
        public void TrimSideBoundariesToTopBottom(FrameVectorBase fv)
        {
            XYZ up = fv.BottomToTop;
            OrientAlong(up);
            // From is the highest height of the bottom member and to is the lowest height of the
            // top member. Either is null when that member or its box is missing, and Trim then
            // leaves that end unmoved.
            double? from = Extent(Bottom, up, true);
            double? to = Extent(Top, up, false);
            Line1 = Trim(Line1, up, from, to);
            Line2 = Trim(Line2, up, from, to);
        }

        /// <summary>How high the member's box reaches along up: its top with upper, else its bottom.</summary>
        private static double? Extent(FamilyInstance member, XYZ up, bool upper)
        {
            // The box is the member's model bounding box, and it may be null.
            BoundingBoxXYZ box = member?.get_BoundingBox(null);
            if (box == null)
            {
                return null;
            }
            // Each of the eight box corners is mapped into model coordinates and projected onto
            // up, which gives the true extent even for a rotated box. For example, corners whose
            // heights run 0 to 0.5 give 0.5 with upper and 0 otherwise.
            Transform t = box.Transform ?? Transform.Identity;
            var heights = new List<double>();
            foreach (double x in new[] { box.Min.X, box.Max.X })
            {
                foreach (double y in new[] { box.Min.Y, box.Max.Y })
                {
                    foreach (double z in new[] { box.Min.Z, box.Max.Z })
                    {
                        heights.Add(t.OfPoint(new XYZ(x, y, z)).DotProduct(up));
                    }
                }
            }
            return upper ? heights.Max() : heights.Min();
        }

        private static Line Trim(Line line, XYZ up, double? from, double? to)
        {
            if (line == null)
            {
                return null;
            }
            // Along is how much the line's height changes per unit of length, and its sign shows
            // whether the line runs up or down.
            double along = line.Direction.DotProduct(up);
            // A line square to up has no height to trim, so it is returned as is, which also
            // avoids dividing by zero.
            if (System.Math.Abs(along) < 1e-9)
            {
                return line;
            }
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            if (from.HasValue)
            {
                // The start slides along the line until its height equals from. For example, a
                // start at height 0 with from = 0.5 and along = 0.5 moves 1.0 along the direction.
                start = start + line.Direction * ((from.Value - start.DotProduct(up)) / along);
            }
            if (to.HasValue)
            {
                // The end is measured from the already moved start, and since both lie on the line
                // this gives the point at height to.
                end = start + line.Direction * ((to.Value - start.DotProduct(up)) / along);
            }
            // If the trimmed line would be shorter than 1/256 ft (Revit's internal length unit is
            // the foot), the untrimmed line is kept.
            return start.DistanceTo(end) < 1.0 / 256 ? line : Line.CreateBound(start, end);
        }
    }
}
