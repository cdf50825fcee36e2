/*
 * Exercises TotalFrame on a Document created in the test. It checks defaults copied from a
 * DefaultFrameInfo and a frame persisted on a FramingHost in a transaction, then read back through
 * TotalFrameUtils. It also checks a member's stud type found through an opening's top cripple
 * manager, and the wall-end width that OrientedXyzBoxUtils derives from a connection's offsets and
 * a timber type.
 */
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>A frame takes its configuration's settings, is kept on its host whole, and knows its members' kinds.</summary>
    public class TotalFrameTests
    {
        [Fact]
        public void SetDefault_GivesANewFrameTheConfigurationsStudSpacingAndToolSettings()
        {
            var configuration = new DefaultFrameInfo();
            configuration.DefaultVerticalStudsInfo.SPLM = 1.5;
            configuration.DefaultWallFrame.ToolsSettings = new ToolSettings();
            var frame = new TotalFrame();

            frame.SetDefault(configuration, true);

            Assert.Equal(1.5, frame.CommonWallFrameInfo.SPLM);
            // Assert.Same shows the frame holds the very ToolSettings object of the configuration,
            // not an equal one.
            Assert.Same(configuration.DefaultWallFrame.ToolsSettings, frame.CommonWallFrameInfo.ToolsSettings);
        }

        /// <summary>
        /// Of the parts the reader reads and the writer left out, a hole is written here: the added
        /// elements' settings hold WPF types, so their manager can't be written under Mono.
        /// </summary>
        [Fact]
        public void AFramesHole_WrittenAndReadBack_IsKept()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out _, out _, out _);
            var host = new FramingHost(wall);
            // Without the WPF-typed join items of ends, openings and T joins, as FramedWall's frame.
            var frame = new TotalFrame { CommonWallFrameInfo = new CommonFrameInfo { WallUID = wall.UniqueId }, SideSegments = null, FrameOpenings = null, TJoinsManger = null };
            frame.VerticalHoleManager = new VerticalHolesManager();
            frame.VerticalHoleManager.Holes.Add(new VerticalHoleInstance());
            // PersistOn runs inside a started transaction because Revit allows document changes
            // only within one.
            using (var t = new Transaction(doc, "frame"))
            {
                t.Start();
                frame.PersistOn(host, FramedWall.Layer(wall));
                t.Commit();
            }

            // Frames are read back by layer and host. Index 0 is the one frame persisted on this
            // layer.
            TotalFrame read = TotalFrameUtils.GetFramesInLayer(FramedWall.Layer(wall), host)[0];

            // One hole was written, so exactly one must come back.
            Assert.Single(read.VerticalHoleManager.Holes);
        }

        [Fact]
        public void ATopCripplesKind_IsFound()
        {
            var doc = new Document();
            // The member runs at x 5 from z 7 to 8, the same line as the segment built next. The
            // segment's framing beam therefore wraps this very element.
            FamilyInstance cripple = StandInFraming.Member(doc, StandInFraming.FramingType(doc, 45, 145), new XYZ(5, 0, 7), new XYZ(5, 0, 8));
            var segment = new VerticalFrameSegment(Line.CreateBound(new XYZ(5, 0, 7), new XYZ(5, 0, 8)));
            segment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(cripple));
            var opening = new FrameOpening { TopCrippleStudsManager = new CrippleStudManager(1) };
            opening.TopCrippleStudsManager.LeftStuds.Segments.Add(segment);
            var frame = new TotalFrame();
            frame.FrameOpenings.Add(opening);

            // The element is held only under the opening's top cripple manager, so
            // GetStudTypeOfElement reports TopCrippleStud for it.
            Assert.Equal(StudType.TopCrippleStud, frame.GetStudTypeOfElement(cripple));
        }

        [Fact]
        public void AFreeWallEndOfStudsMeasuredFromAVirtualFirstOne_IsAsWideAsItsTwoExtensionsAndItsThreeStuds()
        {
            var doc = new Document();
            FamilySymbol timber = StandInFraming.FramingType(doc, 45, 145);
            // The end runs up z from 0 to 8 on the left side, with no neighbouring element passed.
            var end = new EndFrameSegment(Line.CreateBound(XYZ.Zero, new XYZ(0, 0, 8)), 0, FrameSide.Left, FrameEndType._4YSDD0X, WallJoinType.F, null)
            {
                ConnectionConfig = new RotatableConnectionBase { SideStudOffset = 0.5, SideStudOffsetSecond = 0.25 }
            };

            // The null arguments give no wall and no joined element, so the width comes from the
            // end's connection config and the timber type alone.
            double width = OrientedXyzBoxUtils.GetWallEndWidth(null, end, timber, null, doc);

            // Worked: with SideStudOffset 0.5 and SideStudOffsetSecond 0.25, the width is 0.5 + 3
            // × GetB of the 45 by 145 type + 0.25. It is compared to six decimals.
            Assert.Equal(0.5 + 3 * timber.GetB() + 0.25, width, 6);
        }
    }
}
