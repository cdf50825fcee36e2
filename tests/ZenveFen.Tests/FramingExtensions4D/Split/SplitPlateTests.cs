using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplit;

namespace ZenveFen.Tests.FramingExtensions4D.Split
{
    public class SplitPlateTests
    {
        [Fact]
        public void ABottomPlateIsCutWhereABottomSplitPlaneCrossesIt_AndATopOnlySplitLeavesIt()
        {
            var doc = new Document();
            var wall = new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) };
            doc.AddElement(wall);
            var host = new FramingHost(wall);
            var plate = new FramingBeam();
            var segment = new BottomProfileSegment { ProfileCurve = new ProfileCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) };
            segment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(plate);
            var profile = new BottomProfileModelBase();
            profile.LeftSegmentGroup.Segments.Add(segment);
            SegmentSplitInfo SplitAt(double x, string side)
            {
                var split = new SegmentSplitInfo { SplitPlane = new FrameDatumPlane(host, Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(x, 0, 0))) };
                split.Settings[side] = true;
                return split;
            }

            SplitPlateUtilities.CalculateSplits(doc, profile, null,
                new List<SegmentSplitInfo> { SplitAt(4, SettingsConstants.SplitBottom), SplitAt(7, SettingsConstants.SplitTop) }, 0, 0, null, StudType.BottomStud);

            Assert.Equal(new[] { 4.0, 6.0 }, plate.SplittedBeams.Select(x => x.LocationCurve.GetLine().Length));
            Assert.True(plate.SplittedBeams[0].HasEndSplitInfo() && !plate.SplittedBeams[0].HasStartSplitInfo());
            Assert.True(plate.SplittedBeams[1].HasStartSplitInfo() && !plate.SplittedBeams[1].HasEndSplitInfo());
        }

        /// <summary>
        /// Split Top/Bottom Plate, picked on a stud and the bottom plate, up to the frame's update,
        /// which reaches WPF types (the framing configuration); the cut that it then makes is above.
        /// </summary>
        [Fact]
        public void SplitTopBottomPlate_RecordsBottomSplitsOfTheFirstPlate_AtThePickedStud()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out _);
            TotalFrame frame = ConfiguredFrame(wall);

            new TopBottomPlateSplitManager().Split(new FramingHost(wall), frame, stud, plate);

            Assert.NotEmpty(frame.SplitsOfFrame.Splits);
            Assert.All(frame.SplitsOfFrame.Splits, split =>
            {
                Assert.True(split.Settings.ContainsKey(SettingsConstants.SplitBottom) && !split.Settings.ContainsKey(SettingsConstants.SplitTop));
                Assert.Equal(0, split.Settings[SettingsConstants.PlateNumber]);
                Assert.True(split.SplitPlane.FramePlane.Origin.IsAlmostEqualTo(new XYZ(2, 0, 0)));
            });
        }

        /// <summary>
        /// The splits that Split Top/Bottom Plate records come as a pair on one plane (one for each
        /// side of the joint); the plates' update (BottomProfileUpdater) cuts the plate there once.
        /// </summary>
        [Fact]
        public void SplitTopBottomPlate_ThePlatesUpdate_CutsThePlateOnceAtThePickedStud()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out _);
            TotalFrame frame = ConfiguredFrame(wall);
            new TopBottomPlateSplitManager().Split(new FramingHost(wall), frame, stud, plate);

            SplitPlateUtilities.CalculateSplits(doc, frame.GetCurrentBottomPlatesBottomProfileModel(), null, frame.SplitsOfFrame.Splits, 0, 0, frame, StudType.BottomStud);

            FramingBeam cut = frame.BottomLeftProfileSegmentGroup.Segments[0].ProfileCurve.FramingBeamsMngr.FramingBeams[0];
            Assert.Equal(new[] { 2.0, 8.0 }, cut.SplittedBeams.Select(x => x.LocationCurve.GetLine().Length));
        }

        /// <summary>
        /// Split Top/Bottom Plate picked on a bottom pad numbers the pad after the plates of its
        /// bottom plate segment; the pad's update (BottomProfileUpdater, given the pad's stud type)
        /// then cuts the pad there and leaves the plate whole.
        /// </summary>
        [Fact]
        public void SplitTopBottomPlate_OnABottomPad_CutsThePadAtThePickedStud_NotThePlate()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out _);
            TotalFrame frame = ConfiguredFrame(wall);
            BottomProfileSegment padSegment = BottomPad(doc, frame, stud.Symbol, out FamilyInstance pad);

            new TopBottomPlateSplitManager().Split(new FramingHost(wall), frame, stud, pad);

            SplitPlateUtilities.CalculateSplits(doc, frame.GetCurrentBottomPadProfileModel(), null, frame.SplitsOfFrame.Splits, 0, 0, frame, StudType.BottomPad);
            SplitPlateUtilities.CalculateSplits(doc, frame.GetCurrentBottomPlatesBottomProfileModel(), null, frame.SplitsOfFrame.Splits, 0, 0, frame, StudType.BottomStud);
            Assert.Equal(new[] { 2.0, 8.0 }, padSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[0].SplittedBeams.Select(x => x.LocationCurve.GetLine().Length));
            Assert.Empty(frame.BottomLeftProfileSegmentGroup.Segments[0].ProfileCurve.FramingBeamsMngr.FramingBeams[0].SplittedBeams ?? new List<FramingBeam>());
        }

        /// <summary>
        /// Auto Split Plates with the special rule for the last piece (MinimalLengthOfLastPlateSplitter),
        /// up to the frame's update: the bottom pad's splits are numbered after the plates, as the other
        /// splitters number them, so the pad's update cuts the pad.
        /// </summary>
        [Fact]
        public void AutoSplitPlates_WithTheSpecialRule_CutsTheBottomPad()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out _, out _);
            TotalFrame frame = ConfiguredFrame(wall);
            var host = new FramingHost(wall);
            frame.DefaultFrameInfo = new ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.DefaultFrameInfo { RidgeSettings = new ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameRidgeSettings { MiddleStudRidge = new ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge.MiddleStudBlock() } };
            frame.CommonWallFrameInfo.FrameV = host.Fv;
            frame.CommonWallFrameInfo.ToolsSettings.UseSpecialRuleForSplitPlates = true;
            frame.CommonWallFrameInfo.ToolsSettings.MaximumLengthOfTimberForTopCoverBottomPad = 6;
            BottomProfileSegment padSegment = BottomPad(doc, frame, stud.Symbol, out _);

            List<SegmentSplitInfo> splits = new AutoPlateSpliterFactory(ZenveFen.Revit.FramingExtensions4D.Classes.Framing.WallFramingManager.GetFrameManager(host, frame)).Create().CalculateAutoSplitsOfPlates();

            SplitPlateUtilities.CalculateSplits(doc, frame.GetCurrentBottomPadProfileModel(), null, splits, 0, 0, frame, StudType.BottomPad);
            SplitPlateUtilities.CalculateSplits(doc, frame.GetCurrentBottomPlatesBottomProfileModel(), null, splits, 0, 0, frame, StudType.BottomStud);
            Assert.Equal(2, padSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[0].SplittedBeams.Count);
            Assert.Empty(frame.BottomLeftProfileSegmentGroup.Segments[0].ProfileCurve.FramingBeamsMngr.FramingBeams[0].SplittedBeams ?? new List<FramingBeam>());
        }

        /// <summary>A bottom pad along the frame's bottom plate, 0.2 ft under it, of the given type: its segment, kept in the frame.</summary>
        private static BottomProfileSegment BottomPad(Document doc, TotalFrame frame, FamilySymbol type, out FamilyInstance pad)
        {
            pad = ZenveFen.Tests.SortAndCope.StandInFraming.Member(doc, type, new XYZ(0, 0, -0.2), new XYZ(10, 0, -0.2));
            var padSegment = new BottomProfileSegment(Line.CreateBound(new XYZ(0, 0, -0.2), new XYZ(10, 0, -0.2)), 0, ZenveFen.Revit.FramingExtensions4D.Frame.FrameSide.Left);
            padSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(pad));
            frame.BottomPad.LeftSegmentGroup.Segments.Add(padSegment);
            return padSegment;
        }

        /// <summary>FramedWall's frame with what a framed frame has from its configuration, and FramedWall's lacks.</summary>
        private static TotalFrame ConfiguredFrame(Wall wall)
        {
            TotalFrame frame = WallAndFrames.Get(wall).Frames[0];
            frame.CommonWallFrameInfo.StartToEndDirection = new ZenveFen.Revit.Extentions.Serialization.XYZ(XYZ.BasisX);
            frame.CommonWallFrameInfo.ToolsSettings = new ToolSettings();
            frame.CommonWallFrameInfo.ToolsSettings.Init();
            return frame;
        }
    }
}
