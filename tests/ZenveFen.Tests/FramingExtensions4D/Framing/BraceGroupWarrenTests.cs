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
    }
}
