/*
 * Checks how ConnectsToTopBottomProfileHelper picks the plate segment that a stud end meets. The
 * helper is built from a frame's top and bottom segment groups. A top point must lie on one of the
 * gable's two slopes, and a point below them meets none.
 */
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>A stud's ends are tied to the top and bottom plates that they meet.</summary>
    public class StudPlateLinkTests
    {
        [Fact]
        public void UnderAGable_AStudsTopMeetsThePlateOfItsSlope_ItsBottomTheBottomPlate_AndAShortEndNone()
        {
            // A gable frame 20 long: 8 high at its ends, 12 at its ridge.
            var frame = new TotalFrame();
            var left = new TopProfileSegment(Line.CreateBound(new XYZ(0, 0, 8), new XYZ(10, 0, 12)), 0, FrameSide.Left);
            var right = new TopProfileSegment(Line.CreateBound(new XYZ(10, 0, 12), new XYZ(20, 0, 8)), 0, FrameSide.Right);
            var bottom = new BottomProfileSegment(Line.CreateBound(XYZ.Zero, new XYZ(20, 0, 0)), 0, FrameSide.Left);
            frame.TopLeftProfileSegmentGroup.Segments.Add(left);
            frame.TopRightProfileSegmentGroup.Segments.Add(right);
            frame.BottomLeftProfileSegmentGroup.Segments.Add(bottom);

            // The helper reads the segments added to the frame's groups above, so they must be in
            // place before this call.
            var helper = ConnectsToTopBottomProfileHelper.GetFromFrame(frame);

            // On the left slope at x = 4: 8 + 4 × (4 / 10) = 9.6.
            Assert.Equal(left.UID, helper.GetConnectedTopSegmentUid(new XYZ(4, 0, 9.6)));
            // On the right slope at x = 15: 12 − 5 × (4 / 10) = 10.
            Assert.Equal(right.UID, helper.GetConnectedTopSegmentUid(new XYZ(15, 0, 10)));
            Assert.Equal(bottom.UID, helper.GetConnectedBottomSegmentUid(new XYZ(4, 0, 0)));
            // This point is 1 below the left slope's 9.6 at x = 4, so no top segment matches and
            // null comes back.
            Assert.Null(helper.GetConnectedTopSegmentUid(new XYZ(4, 0, 8.6)));
        }
    }
}
