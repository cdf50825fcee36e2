/*
 * Checks two steps of vertical siding. Aligning a board to another member shifts the offset of the
 * board array that holds it and leaves the frame's values alone. A siding field too short for one
 * spacing gets a single row. The first test builds a frame with one vertical nogging manager whose
 * only row is linked to the board member.
 */
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Allign;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>
    /// Align Vertical Siding up to the frame's update, which reaches the framing configuration
    /// (WPF): what the update lays out again is taken from the frame.
    /// </summary>
    public class VerticalSidingAlignTests
    {
        [Fact]
        public void AlignVerticalSiding_MovesTheBoardsArray_AndNotTheStuds()
        {
            var doc = new Document();
            FamilySymbol type = StandInFraming.FramingType(doc, 20, 145);
            // The member to align to stands at x = 3.3; the board stands at x = 2.5, which is 0.8
            // short of it.
            FamilyInstance alignTo = StandInFraming.Member(doc, type, new XYZ(3.3, 5, 0), new XYZ(3.3, 5, 8));
            FamilyInstance board = StandInFraming.Member(doc, type, new XYZ(2.5, 0, 0), new XYZ(2.5, 0, 8));
            var boards = new NoggingsManager(new NoggingSettings(new NoggingInfo()));
            boards.Settings.Settings.Array1.Offset = 0.5;
            boards.Noggings.Add(new HorizontalFrameSegment(((LocationCurve)board.Location).Curve, 0, FrameSide.Left));
            // Links the array's row to the board member, so aligning that board reaches this
            // array.
            boards.Noggings[0].ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(board));
            var frame = new TotalFrame { CommonWallFrameInfo = new CommonFrameInfo { DGL1 = 1, FrameV = FrameVectors.Create(XYZ.BasisY, XYZ.BasisX, XYZ.BasisZ), StartToEndDirection = new Revit.Extentions.Serialization.XYZ(XYZ.BasisX) } };
            frame.VerticalNoggingManagers = new NoggingManagers();
            frame.VerticalNoggingManagers.Managers.Add(boards);

            Assert.True(new VerticalSidingAllignerBetweenTwoFrames(alignTo, null, board, frame).Allign());

            // 0.5 + (3.3 − 2.5) = 1.3: the array's offset takes the whole shift.
            Assert.Equal(1.3, boards.Settings.Settings.Array1.Offset, 9);
            // DGL1 is unchanged, so the frame's own values are not moved.
            Assert.Equal(1, frame.CommonWallFrameInfo.DGL1);
        }

        [Fact]
        public void ASidingFieldShorterThanOneMinimalSpacing_GetsOneRow_AndKeepsItsSpacing()
        {
            // 1.5 high with 0.5 offsets at both ends leaves 0.5, less than the minimal spacing of 0.6.
            var array = new ArrayNoggings { Number = 5, Offset = 0.5, Spacing = 2 };
            // The field runs from z = 0 to 1.5 along BasisZ.
            var limits = new ArrayNoggingsLimits(XYZ.Zero, new XYZ(0, 0, 1.5), XYZ.BasisZ, XYZ.BasisX, true);
            double spacing = array.Spacing;

            int rows = ContainerOfNoggings.CalculateNumberOfElements(array, limits, ref spacing, 0.6);

            Assert.Equal(1, rows);
            // The spacing, passed by ref, keeps its value of 2 even though Number asked for 5
            // rows.
            Assert.Equal(2, spacing);
        }
    }
}
