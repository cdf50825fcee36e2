using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.SystemOpeningUtils
{
    /// <summary>
    /// The openings cut in hosts with Revit's own opening tools (not families): which a host has,
    /// where one stands and how big it is.
    /// </summary>
    public static class SystemOpeningUtilities
    {
        /// <summary>
        /// The openings of the host's document whose host, as getHost finds it, is the host.
        /// </summary>
        public static List<Opening> GetHostedSystemOpenings(Element host, Func<Element, Element> getHost)
        {
            return new FilteredElementCollector(host.Document).OfClass(typeof(Opening)).Cast<Opening>()
                .Where(x => getHost(x)?.Id == host.Id)
                .ToList();
        }

        /// <summary>
        /// Where the opening stands, as a window does: the middle of its bottom edge. Without the
        /// frame's directions, up is Z and the middle is that of the corners farthest apart.
        /// </summary>
        public static XYZ GetLocationPoint(Opening opening, XYZ leftToRight, XYZ bottomToTop)
        {
            List<XYZ> points = GetBoundaryPoints(opening);
            if (points.Count == 0) return null;
            if (leftToRight == null || bottomToTop == null)
            {
                Tuple<XYZ, XYZ> ends = GetFarthestApartSeenFromAbove(points);
                return new XYZ((ends.Item1.X + ends.Item2.X) / 2, (ends.Item1.Y + ends.Item2.Y) / 2, points.Min(x => x.Z));
            }
            XYZ first = points[0];
            double bottom = points.Min(x => x.DotProduct(bottomToTop));
            double middle = (points.Min(x => x.DotProduct(leftToRight)) + points.Max(x => x.DotProduct(leftToRight))) / 2;
            return first + bottomToTop * (bottom - first.DotProduct(bottomToTop)) + leftToRight * (middle - first.DotProduct(leftToRight));
        }

        /// <summary>
        /// The opening's extent along the frame's left-to-right and bottom-to-top directions (seen
        /// from above and along Z without them); the values are left as they were for an opening
        /// without a boundary.
        /// </summary>
        public static void GetWidthAndHeight(Opening opening, Element host, ref double width, ref double height, XYZ bottomToTop, XYZ leftToRight)
        {
            List<XYZ> points = GetBoundaryPoints(opening);
            if (points.Count == 0) return;
            if (leftToRight == null || bottomToTop == null)
            {
                Tuple<XYZ, XYZ> ends = GetFarthestApartSeenFromAbove(points);
                width = new XYZ(ends.Item1.X, ends.Item1.Y, 0).DistanceTo(new XYZ(ends.Item2.X, ends.Item2.Y, 0));
                height = points.Max(x => x.Z) - points.Min(x => x.Z);
                return;
            }
            width = points.Max(x => x.DotProduct(leftToRight)) - points.Min(x => x.DotProduct(leftToRight));
            height = points.Max(x => x.DotProduct(bottomToTop)) - points.Min(x => x.DotProduct(bottomToTop));
        }

        private static Tuple<XYZ, XYZ> GetFarthestApartSeenFromAbove(List<XYZ> points)
        {
            return points.SelectMany(x => points.Select(y => Tuple.Create(x, y)))
                .OrderByDescending(p => Math.Pow(p.Item1.X - p.Item2.X, 2) + Math.Pow(p.Item1.Y - p.Item2.Y, 2))
                .First();
        }

        private static List<XYZ> GetBoundaryPoints(Opening opening)
        {
            if (opening == null) return new List<XYZ>();
            if (opening.IsRectBoundary) return opening.BoundaryRect.ToList();
            var points = new List<XYZ>();
            if (opening.BoundaryCurves != null)
            {
                foreach (Curve curve in opening.BoundaryCurves)
                {
                    points.Add(curve.GetEndPoint(0));
                    points.Add(curve.GetEndPoint(1));
                }
            }
            return points;
        }
    }
}
