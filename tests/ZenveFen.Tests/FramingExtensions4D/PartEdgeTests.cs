/*
 * Checks PartEdgeInfo.IsContaining: an edge counts as contained when it shares a stretch of the
 * same line, whichever way either edge runs. A parallel edge set aside, or a collinear edge lying
 * wholly past the end, is not contained.
 */
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;

namespace ZenveFen.Tests.FramingExtensions4D
{
    public class PartEdgeTests
    {
        /// <summary>
        /// Builds a horizontal Top edge at height y and z 0, running from x0 to x1 in that
        /// direction.
        /// </summary>
        private static PartEdgeInfo Edge(double x0, double x1, double y)
        {
            return new PartEdgeInfo(Line.CreateBound(new XYZ(x0, y, 0), new XYZ(x1, y, 0)), EdgePosition.Top);
        }

        [Fact]
        public void AnEdgeSharingAStretchWithAnotherPartsEdge_IsContained_WhicheverWayItRuns()
        {
            var edge = Edge(0, 4, 2);

            // The edges 0–4 and 3–8 share the stretch from 3 to 4. The next two asserts reverse
            // the other edge.
            Assert.True(edge.IsContaining(Edge(3, 8, 2), XYZ.BasisZ));
            Assert.True(edge.IsContaining(Edge(8, 3, 2), XYZ.BasisZ));
            Assert.True(edge.IsContaining(Edge(4, 0, 2), XYZ.BasisZ));
        }

        [Fact]
        public void AParallelEdgeAside_OrAnEdgeOnTheLineBeyondTheEnd_IsNotContained()
        {
            var edge = Edge(0, 4, 2);

            // This edge is parallel but 0.5 higher, so the edges share no points.
            Assert.False(edge.IsContaining(Edge(0, 4, 2.5), XYZ.BasisZ));
            // This edge is collinear but starts at 5, one past the end at 4.
            Assert.False(edge.IsContaining(Edge(5, 8, 2), XYZ.BasisZ));
        }
    }
}
