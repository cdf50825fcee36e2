using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.BraceGroupAlgorithms;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>The diagonals that Bracing Between Two lays between two studs (the brace group layout).</summary>
    public class BraceGroupWarrenTests
    {
        [Fact]
        public void FilledToTheEnd_BesideAShorterStud_TheLastDiagonalStaysWhereNoEndPointIsFoundOnBoth()
        {
            var settings = new BraceGroupSettings { SpacingType = BraceGroupSpacingType.FixedSpacing, Spacing = 3 };
            Line studOf8 = Line.CreateBound(new XYZ(2, 0, 0), new XYZ(2, 0, 8)), studOf6 = Line.CreateBound(new XYZ(6, 0, 0), new XYZ(6, 0, 6));

            Line[] diagonals = new BraceGroupWarren(settings, studOf8, studOf6, XYZ.BasisX, 0, false).GetLinesFromSettings().ToArray();

            Assert.Equal(2, diagonals.Length);
            Assert.True(diagonals[1].GetEndPoint(0).IsAlmostEqualTo(new XYZ(6, 0, 3)) && diagonals[1].GetEndPoint(1).IsAlmostEqualTo(new XYZ(2, 0, 6)));
        }

        [Fact]
        public void FilledToTheEnd_WhenTheLastStepPassesTheStudEnd_TheLastDiagonalIsDrawnToTheEnd()
        {
            // Diagonals that meet 0.5 ft short of each 2.8 ft step: the third step (8.4 ft) passes the
            // studs' end, though its diagonal's foot (7.9 ft) is still on them, so that diagonal is laid.
            var settings = new BraceGroupSettings { SpacingType = BraceGroupSpacingType.FixedSpacing, Spacing = 2.8, OffsetBetweenDiagonals = 1 };
            Line studA = Line.CreateBound(new XYZ(2, 0, 0), new XYZ(2, 0, 8)), studB = Line.CreateBound(new XYZ(6, 0, 0), new XYZ(6, 0, 8));

            Line[] diagonals = new BraceGroupWarren(settings, studA, studB, XYZ.BasisX, 0, false).GetLinesFromSettings().ToArray();

            Assert.Equal(3, diagonals.Length);
            Assert.True(diagonals[2].GetEndPoint(0).IsAlmostEqualTo(new XYZ(2, 0, 6.1)) && diagonals[2].GetEndPoint(1).IsAlmostEqualTo(new XYZ(6, 0, 8)));
        }
    }
}
