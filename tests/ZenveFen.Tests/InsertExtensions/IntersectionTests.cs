/*
 * Checks three geometry helpers: whether a line hits an IntersectionRectangle built from a length
 * line and a width line, whether a point lies at either end of a line within a rounding tolerance,
 * and which faces of an extruded solid GetOutsideFaces keeps.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods;
using ZenveFen.Revit.InsertExtensions.Common.Shapes;

namespace ZenveFen.Tests.InsertExtensions
{
    public class IntersectionTests
    {
        private static XYZ P(double x, double y, double z = 0) => new XYZ(x, y, z);

        private static Line L(double x0, double y0, double x1, double y1) => Line.CreateBound(P(x0, y0), P(x1, y1));

        [Fact]
        public void IntersectionRectangle_TakesLinesThatCrossASideOrLieInside_NotLinesOutside()
        {
            // 4 long (along X) by 2 wide (along Y), centred on the origin.
            var rectangle = new IntersectionRectangle(L(-2, 0, 2, 0), L(0, -1, 0, 1));

            // Ends at the centre after crossing the side at Y -1.
            Assert.True(rectangle.IsIntersecting(L(0, -5, 0, 0)));
            Assert.True(rectangle.IsIntersecting(L(1.9, -5, 1.9, 5)));
            Assert.True(rectangle.IsIntersecting(L(-1, 0.5, 1, 0.5)));
            // Lies on the length axis but wholly past the end at X -2; the next two miss by lying
            // beyond the half-width 1 and the half-length 2.
            Assert.False(rectangle.IsIntersecting(L(-10, 0, -5, 0)));
            Assert.False(rectangle.IsIntersecting(L(-5, 1.5, 5, 1.5)));
            Assert.False(rectangle.IsIntersecting(L(2.5, -5, 2.5, 5)));
        }

        [Fact]
        public void IsPointOnAnyEnd_TakesEitherEndWithinTheRounding_NotAPointBetween()
        {
            var line = L(0, 0, 10, 0);

            Assert.True(line.IsPointOnAnyEnd(P(0, 0.00004)));
            Assert.True(line.IsPointOnAnyEnd(P(10, 0)));
            // 0.00004 off the start counts as on it while 0.001 does not, so the tolerance lies
            // between the two.
            Assert.False(line.IsPointOnAnyEnd(P(0, 0.001)));
            Assert.False(line.IsPointOnAnyEnd(P(5, 0)));
        }

        [Fact]
        public void GetOutsideFaces_DropsTheFacesOfAnOpening_AndKeepsTheOuterFaces()
        {
            // A 10 x 4 slab, 1 thick, with a 2 x 2 opening through it.
            var outer = CurveLoop.Create(new List<Curve> { L(0, 0, 10, 0), L(10, 0, 10, 4), L(10, 4, 0, 4), L(0, 4, 0, 0) });
            var hole = CurveLoop.Create(new List<Curve> { L(4, 1, 6, 1), L(6, 1, 6, 3), L(6, 3, 4, 3), L(4, 3, 4, 1) });
            var slab = new Element();
            slab.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(new[] { outer, hole }, XYZ.BasisZ, 1));

            var faces = slab.GetOutsideFaces();

            // The extrusion has 10 faces: top, bottom, four outer sides and the opening's four
            // sides; only the first six may come back.
            Assert.Equal(6, faces.Count);
            Assert.All(faces, f => Assert.Same(slab, f.Element));
            bool InOpening(XYZ p) => p.X > 3.99 && p.X < 6.01 && p.Y > 0.99 && p.Y < 3.01;
            Assert.DoesNotContain(faces, f => f.Face.GetEdgesAsCurveLoops().SelectMany(loop => loop).All(c => InOpening(c.GetEndPoint(0))));
        }
    }
}
