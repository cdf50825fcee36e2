/*
 * Checks LineComparer as an equality comparer for Revit lines. Lines with the same end points
 * collapse under Distinct. An unbound line, which has no end points, hashes to the line's own hash
 * code.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Geometry;

namespace ZenveFen.Tests.Geometry
{
    public class LineComparerTests
    {
        private static Line L(double x0, double y0, double x1, double y1) =>
            Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0));

        [Fact]
        public void Distinct_DropsLinesWithTheSameEnds_AndKeepsOthers()
        {
            // Of the four lines, the first two share both ends, the third differs in an end's Y,
            // and the fourth in length, so three remain.
            var lines = new List<Line> { L(0, 0, 10, 0), L(0, 0, 10, 0), L(0, 0, 10, 1), L(0, 0, 5, 0) };

            var distinct = lines.Distinct(new LineComparer()).ToList();

            Assert.Equal(3, distinct.Count);
        }

        [Fact]
        public void GetHashCode_OfAnUnboundLine_FallsBackInsteadOfThrowing()
        {
            var comparer = new LineComparer();
            var unbound = Line.CreateUnbound(XYZ.Zero, XYZ.BasisX);

            // The same unbound line added twice leaves a single entry in the set, without the hash
            // throwing.
            var set = new HashSet<Line>(comparer) { unbound, unbound };

            Assert.Single(set);
            Assert.Equal(unbound.GetHashCode(), comparer.GetHashCode(unbound));
        }
    }
}
