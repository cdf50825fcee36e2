/*
 * Picks the two extreme points of a point set in the order given by a PointOrderComparer built
 * from a direction. Both overloads seed with the first two points, swapped if needed so one
 * variable holds the higher-ordered point and the other the lower. They then scan the remaining
 * points, replacing the higher one when a point orders after it and otherwise the lower one when a
 * point orders before it. The planar overload compares points after projecting them onto plane2
 * and then plane1, and returns each original point with its projection. At least two points are
 * needed, since Skip(1).First() throws InvalidOperationException on a shorter sequence.
 */
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs;

using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.Common.Utilities
{
    public static class PointUtilities
    {

        /// <summary>
        /// Returns the lowest-ordered pair as Item1 and the highest as Item2. The checks test for
        /// exactly -1 and 1, so a comparer returning other negative or positive values would not
        /// trigger swaps or replacements.
        /// </summary>
        public static Tuple<ProjectionPointPair, ProjectionPointPair> GetFarestPoints(Plane plane1,
                                                                                    Plane plane2,
                                                                                    XYZ orderDirection,
                                                                                    IEnumerable<XYZ> points)
        {
            IComparer<XYZ> comparer = new PointOrderComparer(orderDirection);

            XYZ p1orig = points.First();
            // Comparisons use the doubly projected point, while the unprojected point is kept for
            // the result.
            XYZ p1Projected = plane1.Project(plane2.Project(p1orig));

            XYZ p2orig = points.Skip(1).First();
            XYZ p2Projected = plane1.Project(plane2.Project(p2orig));

            // Example in comparer order a<b<c<d with input b, d, a, c: the seeds b, d are swapped
            // so p1 is d and p2 is b; then a goes to p2, and c changes nothing; the result is (a,
            // d).
            if(comparer.Compare(p1Projected, p2Projected) == -1)
            {
                (p1orig, p1Projected, p2orig, p2Projected) = (p2orig, p2Projected, p1orig, p1Projected);
            }

            foreach (var p in points.Skip(2))
            {
                // A point that compares equal to a current extreme returns 0 and replaces neither,
                // so among ties the earliest point seen is kept.
                var projected = plane1.Project(plane2.Project(p));

                // A point becomes the new last only if it orders after the current one; otherwise
                // it is tested as a new first. The first two points were put in order before the
                // loop, so their starting roles hold.
                if(p1Projected == null || comparer.Compare(projected, p1Projected) == 1)
                {
                    p1orig = p;
                    p1Projected = projected;
                }
                else if(p2Projected == null || comparer.Compare(projected, p2Projected) == -1)
                {
                    p2orig = p;
                    p2Projected = projected;
                }
            }

            // p2 holds the lowest and p1 the highest, hence the reversed order in the tuple.
            return new Tuple<ProjectionPointPair, ProjectionPointPair>(
                new ProjectionPointPair { Original = p2orig, Projected = p2Projected},
                new ProjectionPointPair { Original = p1orig, Projected = p1Projected});
        }

        /// <summary>
        /// Same selection without projection: Item1 is the lowest-ordered point and Item2 the highest.
        /// </summary>
        public static Tuple<XYZ, XYZ> GetFarestPoints(IEnumerable<XYZ> points, XYZ orderDirection)
        {
            var comparer = new PointOrderComparer(orderDirection);

            XYZ first = points.First();
            XYZ second = points.Skip(1).First();

            if(comparer.Compare(first, second) == -1)
            {
                (first, second) = (second, first);
            }

            foreach (var p in points.Skip(2))
            {
                if(comparer.Compare(p, first) == 1)
                {
                    first = p;
                }
                else if(comparer.Compare(p, second) == -1)
                {
                    second = p;
                }
            }

            // second ended as the lowest and first as the highest, so they are returned swapped.
            return new Tuple<XYZ, XYZ>(second, first);
        }
    }
}
