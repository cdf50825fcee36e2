/*
 * Checks how PartAnalyzer reads a part's profile from the face turned to a frame's normal.
 * MakePart extrudes flat XZ outlines into a part, and each test compares the X values of the
 * curves the analyzer returns. The tests cover the outline with its openings, which face is read,
 * and how the outline splits into bottom, left, right and top curves. That split is checked from
 * the back face, for a stepped bottom and for an outline with no vertical edges.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Tests.GeometryAnalyzer
{
    /// <summary>
    /// A part's profile is read from its front face, in a wall frame whose left-to-right axis is X
    /// and bottom-to-top axis is Z; the part is the profile in the XZ plane made 0.1 thick along +Y.
    /// </summary>
    public class PartProfileAnalysisTests
    {
        /// <summary>
        /// The extrusion runs from Y 0 to Y 0.1, so Front, with normal -Y, selects the face at Y 0
        /// and Back, with normal +Y, the face at Y 0.1.
        /// </summary>
        private static readonly FrameVectorBase Front = new FrameVectorBase { LeftToRight = XYZ.BasisX, BottomToTop = XYZ.BasisZ, Normal = -XYZ.BasisY };
        private static readonly FrameVectorBase Back = new FrameVectorBase { LeftToRight = XYZ.BasisX, BottomToTop = XYZ.BasisZ, Normal = XYZ.BasisY };

        private static Part MakePart(params double[][] loops)
        {
            var curveLoops = loops.Select(xz =>
            {
                // Each array holds flattened x,z pairs, so { 0, 0, 4, 0 } gives the points (0,0,0)
                // and (4,0,0); an odd trailing value is dropped by the integer division.
                var points = Enumerable.Range(0, xz.Length / 2).Select(i => new XYZ(xz[2 * i], 0, xz[2 * i + 1])).ToList();
                // The modulo joins the last point back to the first, so every loop is closed
                // without repeating its first pair.
                return CurveLoop.Create(points.Select((p, i) => (Curve)Line.CreateBound(p, points[(i + 1) % points.Count])).ToList());
            }).ToList();
            var part = new Part();
            part.SetGeometry(GeometryCreationUtilities.CreateExtrusionGeometry(curveLoops, XYZ.BasisY, 0.1));
            return part;
        }

        /// <summary>
        /// Lists the X of each curve's start and then its end, curve by curve, so a shared corner
        /// appears twice and the order shows each curve's direction.
        /// </summary>
        private static double[] Xs(IEnumerable<Curve> curves) => curves.SelectMany(c => new[] { c.GetEndPoint(0).X, c.GetEndPoint(1).X }).ToArray();

        [Fact]
        public void PartProfileIsTheOutlineOfTheFrontFaceAndItsOpeningsAreTheInnerLoops()
        {
            // The opening's loop is handed over first: the outline is the loop enclosing most.
            var part = MakePart(new double[] { 1, 1, 2, 1, 2, 2, 1, 2 }, new double[] { 0, 0, 4, 0, 4, 3, 0, 3 });

            var profile = PartAnalyzer.GetPartProfile(part, Front, out var innerLoops);

            Assert.Equal(4, profile.Count);
            Assert.Equal(new[] { 0.0, 4.0 }, new[] { Xs(profile).Min(), Xs(profile).Max() });
            var opening = Assert.Single(innerLoops);
            Assert.Equal(new[] { 1.0, 2.0 }, new[] { Xs(opening).Min(), Xs(opening).Max() });
        }

        [Fact]
        public void FrontFaceIsTheFaceTurnedToTheFrameNormal()
        {
            var part = MakePart(new double[] { 0, 0, 4, 0, 4, 3, 0, 3 });

            var profile = PartAnalyzer.GetPartOuterEdgeLoopCurveArray(part, Back);

            Assert.All(profile.Cast<Curve>(), c => Assert.Equal(0.1, c.GetEndPoint(0).Y, 9));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GableSplitsIntoBottomSidesAndTopOrderedLeftToRight(bool back)
        {
            // Read from the back face, the same outline runs the other way round.
            var part = MakePart(new double[] { 0, 0, 4, 0, 4, 2, 2, 3, 0, 2 });

            var model = PartAnalyzer.GetPartProfileCurveModel(part, back ? Back : Front);

            // Only the bottom's X values are sorted; the top is checked in stored order, so its
            // curves must run left to right whichever face is read.
            Assert.Equal(new[] { 0.0, 4.0 }, Xs(model.BottomCurves).OrderBy(x => x));
            Assert.Equal(new[] { 0.0, 0.0 }, Xs(model.LeftSideCurves));
            Assert.Equal(new[] { 4.0, 4.0 }, Xs(model.RightSideCurves));
            Assert.Equal(new[] { 0.0, 2.0, 2.0, 4.0 }, Xs(model.TopCurves));
        }

        [Fact]
        public void StepsOffTheExtremesStayWithTheBottomAndAnOutlineWithoutSidesSplitsAtItsExtremePoints()
        {
            var stepped = PartAnalyzer.GetPartProfileCurveModel(MakePart(new double[] { 0, 0, 2, 0, 2, 0.5, 4, 0.5, 4, 3, 0, 3 }), Front);
            // The step at X 2 from Z 0 to 0.5 appears as the 2, 2 pair, so it stays with the
            // bottom and the right side starts at Z 0.5, giving length 2.5.
            Assert.Equal(new[] { 0.0, 2.0, 2.0, 2.0, 2.0, 4.0 }, Xs(stepped.BottomCurves));
            Assert.Equal(2.5, stepped.RightSideCurves.Single().Length, 9);

            var triangle = PartAnalyzer.GetPartProfileCurveModel(MakePart(new double[] { 0, 0, 4, 0, 2, 2 }), Front);
            Assert.Empty(triangle.LeftSideCurves);
            Assert.Empty(triangle.RightSideCurves);
            Assert.Single(triangle.BottomCurves);
            Assert.Equal(new[] { 0.0, 2.0, 2.0, 4.0 }, Xs(triangle.TopCurves));
        }
    }
}
