/*
 * Checks CncNailingCalculator.GetNailingCurvesSorted on a wall running along +X. Horizontal
 * nailing lines must come first, then vertical ones ordered left to right as seen from the
 * exterior, with each line turned to run forward. A source whose edge is a side edge by profile
 * gets the exterior spacing; the others get the interior spacing.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;

namespace ZenveFen.Tests.FramingExtensions4D.Parts
{
    public class NailingCurvesSortedTests
    {
        [Fact]
        public void HorizontalLinesComeFirst_ThenVerticalOnesLeftToRight_EachRunForward_AndASideEdgeTakesTheExteriorSpacing()
        {
            var doc = new Document();
            var wall = new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) };
            doc.AddElement(wall);
            // A local helper wraps one line as a nailing source with optional edge info.
            PartNailingSource Source(XYZ a, XYZ b, PartEdgeInfo edge = null) =>
                new PartNailingSource { NailingCurves = new List<Curve> { Line.CreateBound(a, b) }, EdgeInfo = edge };
            var sideEdge = new PartEdgeInfo(null, EdgePosition.Left) { EdgePositionByProfile = PartEdgePosition.SideEdge };
            // The vertical line at x 6 is given top down and is expected to start at its bottom.
            // The horizontal line already runs from x 10 to 0, left to right seen from +Y, so it
            // keeps its direction.
            var info = new PartNailingInfo(null, new List<PartNailingSource>
            {
                Source(new XYZ(6, 0, 8), new XYZ(6, 0, 0)),
                Source(new XYZ(2, 0, 0), new XYZ(2, 0, 8), sideEdge),
                Source(new XYZ(10, 0, 5), new XYZ(0, 0, 5)),
            });

            var lines = CncNailingCalculator.GetNailingCurvesSorted(info, new FramingHost(wall));

            // Left to right as the wall is seen from its exterior (+Y): from x 10 towards 0.
            Assert.Equal(new[] { new XYZ(10, 0, 5), new XYZ(6, 0, 0), new XYZ(2, 0, 0) }.Select(x => x.ToString()), lines.Select(x => x.C.GetEndPoint(0).ToString()));
            // Only the source at x 2, which carries the side edge, takes exterior spacing.
            Assert.Equal(new[] { NailingLineOffsetType.NailingSpacingInterior, NailingLineOffsetType.NailingSpacingInterior, NailingLineOffsetType.NailingSpacingExterior },
                lines.Select(x => x.NailingSpacingType).ToArray());
        }
    }
}
