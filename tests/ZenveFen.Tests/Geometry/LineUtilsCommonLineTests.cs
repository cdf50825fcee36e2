/*
 * Checks GetCommonLine2, which cuts from the first line the stretch lying across from the second,
 * measured along the frame's left-to-right direction. Points are taken on the first line and keep
 * its direction. It returns null in three cases: when the lines share no stretch, when the first
 * line runs across that direction, or, with the last argument true, when the second line is not
 * above the first.
 */
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Geometry;

namespace ZenveFen.Tests.Geometry
{
    public class LineUtilsCommonLineTests
    {
        // A wall frame in the XZ plane: left to right is X, bottom to top is Z, normal is Y.
        private static readonly XYZ Normal = XYZ.BasisY;
        private static readonly XYZ Up = XYZ.BasisZ;
        private static readonly XYZ Right = XYZ.BasisX;

        /// <summary>
        /// L builds a line in the wall plane at y 0 from x and z pairs, so every point checked has
        /// Y 0.
        /// </summary>
        private static Line L(double x0, double z0, double x1, double z1) =>
            Line.CreateBound(new XYZ(x0, 0, z0), new XYZ(x1, 0, z1));

        private static void AssertPoint(double x, double z, XYZ point)
        {
            Assert.Equal(x, point.X, 6);
            Assert.Equal(0, point.Y, 6);
            Assert.Equal(z, point.Z, 6);
        }

        [Fact]
        public void SlopedTopOverLevelBottom_GivesTheStretchOfTheFirstLineAcrossFromTheSecond()
        {
            var bottom = L(0, 0, 10, 0);
            var top = L(2, 8, 6, 10);

            // The top spans x 2 to 6, so the bottom's stretch from x 2 to 6 at z 0 comes back.
            var common = bottom.GetCommonLine2(top, Normal, Up, Right, true);

            AssertPoint(2, 0, common.GetEndPoint(0));
            AssertPoint(6, 0, common.GetEndPoint(1));
        }

        [Fact]
        public void TheFirstLineKeepsItsDirection_AndPointsAreTakenFromTheSlopedLine()
        {
            var top = L(8, 10, 0, 6);
            var bottom = L(2, 0, 4, 0);

            // Worked: the top runs from (8, 10) to (0, 6), so z = 6 + 0.5x; the bottom spans x 2
            // to 4. At x 4 that gives z 8 and at x 2 z 7. The first line runs toward lower x, so
            // (4, 8) comes first.
            var common = top.GetCommonLine2(bottom, Normal, Up, Right, false);

            AssertPoint(4, 8, common.GetEndPoint(0));
            AssertPoint(2, 7, common.GetEndPoint(1));
        }

        [Fact]
        public void OtherLineOnTheWrongSide_GivesNullOnlyWhenTheSideCounts()
        {
            var top = L(0, 10, 10, 10);
            var bottom = L(0, 0, 10, 0);

            // The bottom lies below the top, so with the side check on the result is null. With it
            // off, the full overlap from 0 to 10 is returned.
            Assert.Null(top.GetCommonLine2(bottom, Normal, Up, Right, true));
            Assert.NotNull(top.GetCommonLine2(bottom, Normal, Up, Right, false));
        }

        [Fact]
        public void LinesThatShareNoStretch_OrAFirstLineAcrossTheDirection_GiveNull()
        {
            // x 0 to 2 and x 3 to 6 share no stretch.
            Assert.Null(L(0, 0, 2, 0).GetCommonLine2(L(3, 5, 6, 5), Normal, Up, Right, false));
            // The first line is vertical at x 1, across the right direction, so null comes back
            // even though x 1 lies within the second line's 0 to 6.
            Assert.Null(L(1, 0, 1, 5).GetCommonLine2(L(0, 8, 6, 8), Normal, Up, Right, false));
        }
    }
}
