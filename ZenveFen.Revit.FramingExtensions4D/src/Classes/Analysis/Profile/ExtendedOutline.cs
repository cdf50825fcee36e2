using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile
{
    /// <summary>
    /// The outline of an opening found in a host's profile: its box, the corner points of the
    /// hole, the plane it lies in, whether it is a door (open at the bottom), and the loop it came
    /// from when a face analysis found it.
    /// </summary>
    public class ExtendedOutline
    {
        public ExtendedOutline()
        {
        }

        public ExtendedOutline(Outline outline, List<XYZ> pointsInOutline)
        {
            OutLine = outline;
            PointsInOutline = pointsInOutline ?? new List<XYZ>();
        }

        public Outline OutLine { get; set; }

        public List<XYZ> PointsInOutline { get; set; } = new List<XYZ>();

        public Plane OutlinePlane { get; set; }

        public bool IsDoor { get; set; }

        public SimpleProfileModel Profile { get; set; }

        /// <summary>
        /// The stable representations of the host edges that bound the opening, from which its
        /// unique id is made where it has any.
        /// </summary>
        public List<string> StableReferences { get; set; } = new List<string>();

        /// <summary>
        /// Where an opening of this outline stands, as a window or door does: at the middle of its
        /// bottom edge. Null for an outline without points.
        /// </summary>
        public XYZ GetLocationPoint(XYZ bottomToTop, XYZ leftToRight)
        {
            if (PointsInOutline == null || PointsInOutline.Count == 0) return null;
            XYZ first = PointsInOutline[0];
            double bottom = PointsInOutline.Min(x => x.DotProduct(bottomToTop));
            double left = PointsInOutline.Min(x => x.DotProduct(leftToRight));
            double right = PointsInOutline.Max(x => x.DotProduct(leftToRight));
            return first + bottomToTop * (bottom - first.DotProduct(bottomToTop)) + leftToRight * ((left + right) / 2 - first.DotProduct(leftToRight));
        }
    }
}
