using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>
    /// A framing member made on its line, by the insert method that the tool settings choose. The
    /// insert flags are shared statics, so these tests run with the others that set shared settings.
    /// </summary>
    [Collection(ZenveFen.Tests.Utilities.AppDomainSettingsCollection.Name)]
    public class BeamCreatorTests
    {
        [Fact]
        public void APlatePlacedAtAPointByTheTopBottomInsertFlagAlone_LiesAlongItsLine()
        {
            var doc = new Document();
            FamilySymbol timber = StandInFraming.FramingType(doc, 45, 145);
            var level = new Level { Elevation = 0 };
            doc.AddElement(level);
            bool vertical = GLOBAL_SETTINGS.USE_KIRIL_INSERT_METHOD, topBottom = GLOBAL_SETTINGS.USE_KIRILL_INSERT_METHOD_TOP_BOTTOM;
            GLOBAL_SETTINGS.USE_KIRIL_INSERT_METHOD = false;
            GLOBAL_SETTINGS.USE_KIRILL_INSERT_METHOD_TOP_BOTTOM = true;
            try
            {
                FamilyInstance plate = FramingElementJobsTests.InTransaction(doc, () =>
                    BeamCreator.CreateBeam(new ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame.CreateBeamSettings(), "", doc, timber, level, Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), false));

                Assert.True(((LocationCurve)plate.Location).Curve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(10, 0, 0)));
            }
            finally
            {
                GLOBAL_SETTINGS.USE_KIRIL_INSERT_METHOD = vertical;
                GLOBAL_SETTINGS.USE_KIRILL_INSERT_METHOD_TOP_BOTTOM = topBottom;
            }
        }
    }
}
