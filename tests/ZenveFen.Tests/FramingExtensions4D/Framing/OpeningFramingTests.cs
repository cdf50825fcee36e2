using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>The framing over and in an opening of a wall frame that stands in the XZ plane.</summary>
    public class OpeningFramingTests
    {
        [Fact]
        public void ATopCripple_RunsFromTheTopOfTheHeader_UpToTheSlopedTopOfTheFrame()
        {
            var doc = new Document();
            var frame = new TotalFrame { CommonWallFrameInfo = new CommonFrameInfo { FrameV = FrameVectors.Create(XYZ.BasisY, XYZ.BasisX, XYZ.BasisZ) } };
            // 20 long, 8 high at its start rising to 12 at its end.
            var corners = new[] { XYZ.Zero, new XYZ(20, 0, 0), new XYZ(20, 0, 12), new XYZ(0, 0, 8) };
            var profile = new List<Curve>();
            for (int i = 0; i < 4; i++) profile.Add(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
            var intersect = new ProfileIntersectionProvider(profile, null);
            FamilyInstance header = StandInFraming.Member(doc, StandInFraming.FramingType(doc, 200, 300), new XYZ(4, 0, 7), new XYZ(8, 0, 7));
            var openingTop = new XYZ(6, 0, 6.5);

            Line cripple = TopCrippleSegmentsCalculator.GetCrippleLine(openingTop, new List<FamilyInstance> { header }, 0.25, frame, intersect, doc);
            Line noHeader = TopCrippleSegmentsCalculator.GetCrippleLine(openingTop, null, 0.25, frame, intersect, doc);

            Assert.True(cripple.GetEndPoint(0).IsAlmostEqualTo(new XYZ(6, 0, 7 + 150 * StandInFraming.Mm)));
            Assert.True(cripple.GetEndPoint(1).IsAlmostEqualTo(new XYZ(6, 0, 9.2)));
            Assert.True(noHeader.GetEndPoint(0).IsAlmostEqualTo(new XYZ(6, 0, 6.75)));
        }

        [Fact]
        public void ThreeCripplesCentredInBays_SitInTheMiddleOfThreeEqualBays()
        {
            var manager = new CrippleStudManager { SpacingType = CrippleSpacingType.CenteredMaxSpacing, DistributeBySpacing = false, StudCount = 3, TopCrippleStudSpacing = 16 };

            CripplePlacementData data = new CriplePlacemendDataCalculationStrategyFactory(manager).Create().CalculateTopCrippleData(48);

            // Bays of 16 over 48: the cripples stand at 8, 24 and 40.
            Assert.Equal(3, data.NeededCount);
            Assert.Equal(8, data.StartOffset, 6);
            Assert.Equal(16, data.Spacing, 6);
        }

        [Fact]
        public void AZoneSixSpacingsLong_GetsSevenCentredCripples_WhenItsRatioFallsJustShortOfSix()
        {
            // 4.8 / 0.8 is 5.999999999999999 in doubles.
            var manager = new CrippleStudManager { SpacingType = CrippleSpacingType.CenteredCripple, TopCrippleStudSpacing = 0.8 };

            CripplePlacementData data = new CriplePlacemendDataCalculationStrategyFactory(manager).Create().CalculateTopCrippleData(4.8);

            Assert.Equal(7, data.NeededCount);
        }

        /// <summary>The framing host of a wall 10 ft along the X axis, in a document of its own.</summary>
        private static FramingHost HostAlongX()
        {
            var wall = new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) };
            new Document().AddElement(wall);
            return new FramingHost(wall);
        }

        /// <summary>
        /// The extension of an opening's sill to the studs (ExtendOpeningUtils, whose openings reach
        /// WPF) meets each stud with the sill's endless line on the frame's plane.
        /// </summary>
        [Fact]
        public void TheSillsEndlessLine_MeetsAStudBesideTheOpening_OnTheFramePlane()
        {
            var plane = new FrameDatumPlane(HostAlongX(), Plane.CreateByNormalAndOrigin(XYZ.BasisY, XYZ.Zero));
            Line sill = Line.CreateBound(new XYZ(4, 0.2, 3), new XYZ(6, 0.2, 3));

            XYZ atStud = plane.GetLinesIntersectionPointOnPlane(LineUtils.MakeLineUnbound(sill), Line.CreateBound(new XYZ(8, 0, 0), new XYZ(8, 0, 8)));

            Assert.True(atStud.IsAlmostEqualTo(new XYZ(8, 0, 3)));
        }

        // An additional horizontal (AdditionalHorizontalGroupUpdater) is pushed onto the datum as a horizontal.
        [Fact]
        public void AHorizontalLineOffAFlatDatum_IsPushedOntoIt_AsALine()
        {
            var plane = new FrameDatumPlane(HostAlongX(), Plane.CreateByNormalAndOrigin(XYZ.BasisY, XYZ.Zero));

            var pushed = plane.PushCurveOnPlane(Line.CreateBound(new XYZ(4, 0.2, 3), new XYZ(6, 0.2, 3)), true) as Line;

            Assert.True(pushed.GetEndPoint(0).IsAlmostEqualTo(new XYZ(4, 0, 3)));
            Assert.True(pushed.GetEndPoint(1).IsAlmostEqualTo(new XYZ(6, 0, 3)));
        }

        /// <summary>
        /// The support stud that the extension of an opening added (its tag names the opening) goes
        /// with the opening: once the opening is gone from the frame, the next extension pass takes
        /// the stud out of the frame.
        /// </summary>
        [Fact]
        public void ASupportStudOfAnExtendedOpening_IsTakenOutOfTheFrame_OnceTheOpeningIsGone()
        {
            var frame = new TotalFrame();
            frame.InitAdditionalManagerIfEmpty();
            frame.AdditionalElementsManager.VerticalSupportStuds.Add(new AdditionalVerticalAdditionalStudCreateData { AdditionalElementTag = "SupportStudFromOpeningHorizontalExtension.Left.OpeningUid-window" });

            new ExtendOpeningUtils(frame, null, new List<FrameOpening>(), HostAlongX(), null).ExtendHeaderSillIfNeeded();

            Assert.Empty(frame.AdditionalElementsManager.VerticalSupportStuds);
        }

        [Fact]
        public void AStudThroughAnOpeningsBox_IsCaughtWithTheOpening_AndOneBesideItIsNot()
        {
            // An opening 4 to 8 along a wall on the X axis, 1 thick, its box widened by 0.5 past its end.
            OrientedXYZBox box = OrientedXyzBoxUtils.GetBox(new Document(), XYZ.BasisX, new XYZ(4, 0, 0), new XYZ(8, 0, 0), 0.5, 0.5, XYZ.BasisY);
            box.OpeningUID = "window";
            var boxes = new List<OrientedXYZBox> { box };

            Assert.True(Line.CreateBound(new XYZ(8.25, 0, 0), new XYZ(8.25, 0, 10)).IsLineIntersectingBoxes(boxes, out string uid));
            Assert.Equal("window", uid);
            Assert.False(Line.CreateBound(new XYZ(9, 0, 0), new XYZ(9, 0, 10)).IsLineIntersectingBoxes(boxes, out uid));
            Assert.Equal("", uid);
        }

        [Fact]
        public void TheBoxOfTwoStuds_SpansBothStuds_AndWhatStandsBetweenThem()
        {
            // A T-join's centre studs, 6 ft apart, boxed as GetBoxFromElements boxes them, in a wall frame along X.
            var doc = new Document();
            FamilySymbol type = StandInFraming.FramingType(doc, 45, 95);
            var box = new OrientedBoundingBoxFromElements(XYZ.BasisY, XYZ.BasisX, XYZ.BasisZ);
            box.Add(new List<FamilyInstance> { StandInFraming.Member(doc, type, new XYZ(0, 0, 0), new XYZ(0, 0, 8)), StandInFraming.Member(doc, type, new XYZ(6, 0, 0), new XYZ(6, 0, 8)) }, false);

            Assert.True(box.IsIntersecting(Line.CreateBound(new XYZ(3, 0, 0), new XYZ(3, 0, 8))));
        }

        [Fact]
        public void AHeaderCrossingTwoTopSupportHeaders_IsDeleted_AndTheNextHeaderIsStillChecked()
        {
            var doc = new Document();
            var frame = new TotalFrame { CommonWallFrameInfo = new CommonFrameInfo { FrameV = FrameVectors.Create(XYZ.BasisY, XYZ.BasisX, XYZ.BasisZ), StartToEndDirection = new Revit.Extentions.Serialization.XYZ(XYZ.BasisX) } };
            FamilySymbol type = StandInFraming.FramingType(doc, 45, 145);
            // Two headers of one opening, at 7 and 9 ft; one top support header crosses both, the other only the lower one.
            FamilyInstance lower = StandInFraming.Member(doc, type, new XYZ(3, 0, 7), new XYZ(9, 0, 7));
            FamilyInstance upper = StandInFraming.Member(doc, type, new XYZ(3, 0, 9), new XYZ(9, 0, 9));
            FamilyInstance support1 = StandInFraming.Member(doc, type, new XYZ(4, 0, 6.5), new XYZ(4, 0, 9.5));
            FamilyInstance support2 = StandInFraming.Member(doc, type, new XYZ(7, 0, 6.5), new XYZ(7, 0, 7.5));
            var overlay = new OpeningOverlayManager(frame, doc);
            overlay.AddSillHeader(lower, StudType.HeaderStud, "window");
            overlay.AddSillHeader(upper, StudType.HeaderStud, "window");
            overlay.AddSillHeader(new List<FamilyInstance> { support1, support2 }, StudType.TopSupportHeaderStud, "window");

            FramingElementJobsTests.InTransaction(doc, () => { overlay.DeleteHeadersIntersectingWithTopSupport(); return Result.Succeeded; });

            Assert.Null(doc.GetElement(lower.Id));
            Assert.Null(doc.GetElement(upper.Id));
            Assert.Same(support1, doc.GetElement(support1.Id));
            Assert.Same(support2, doc.GetElement(support2.Id));
        }
    }
}
