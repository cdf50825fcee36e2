/*
 * Checks that the beam-end cut uses the picked joist to cut the member its end stands on, and not
 * the member it crosses at mid-length. Main runs along X from 0 to 20, and the joist runs from (8,
 * 0) to (8, 12), so its start lies on main. Crossed runs along y = 6, meeting the joist halfway.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Cut;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>The beam-end cut: the picked beam cuts the members its ends stand in.</summary>
    public class CutWithBeamEndsTests
    {
        [Fact]
        public void CutBeamEnds_CutsTheMemberAtThePickedBeamsEnd_AndNotOneItOnlyCrosses()
        {
            var doc = new Document();
            FamilySymbol type = StandInFraming.FramingType(doc, 200, 300);
            FamilyInstance main = StandInFraming.Member(doc, type, XYZ.Zero, new XYZ(20, 0, 0));
            FamilyInstance joist = StandInFraming.Member(doc, type, new XYZ(8, 0, 0), new XYZ(8, 12, 0));
            FamilyInstance crossed = StandInFraming.Member(doc, type, new XYZ(0, 6, 0), new XYZ(20, 6, 0));
            var uiDoc = new UIDocument(doc);
            uiDoc.Selection.AddPick(new Reference(joist));

            Result result = new CutWithBeamEnds(uiDoc).CutBeamEnds();

            Assert.Equal(Result.Succeeded, result);
            Assert.True(SolidSolidCutUtils.CutExistsBetweenElements(main, joist, out bool mainCutsJoist));
            // The out flag is false, so main is not the cutting element: the joist cuts main.
            Assert.False(mainCutsJoist);
            // Crossed meets the joist only at mid-length, not at an end, so no cut exists between
            // them.
            Assert.False(SolidSolidCutUtils.CutExistsBetweenElements(crossed, joist, out _));
        }
    }
}
