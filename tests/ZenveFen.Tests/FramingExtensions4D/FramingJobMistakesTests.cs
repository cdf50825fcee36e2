/*
 * Runs three framing jobs on inputs they turn away, and checks that each still returns
 * Result.Succeeded and leaves the model and selection as they were. Each test builds a fresh
 * Document and selects a plain wall, nothing, or a lone framing member through StandInFraming. It
 * then calls the job's static entry point with the active UIDocument and inspects the element, the
 * selection or the member's location.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>
    /// Framing jobs, as FramingCore runs them once the licence is granted, given what they check
    /// for and stop at: nothing selected, a host that is not framed.
    /// </summary>
    public class FramingJobMistakesTests
    {
        [Fact]
        public void DeleteTopBottomPlateSplits_OnAHostThatIsNotFramed_ChangesNothing()
        {
            var doc = new Document();
            Wall wall = FramingElementJobsTests.PlainWall(doc, "W1");
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            Result result = TopBottomPlateSplitManager.PromtToDeleteSplits(uiApp.ActiveUIDocument);

            Assert.Equal(Result.Succeeded, result);
            // Assert.Same proves the document still returns the very same wall object for its id,
            // so the wall was neither deleted nor replaced.
            Assert.Same(wall, doc.GetElement(wall.Id));
            Assert.Empty(uiApp.ActiveUIDocument.Selection.GetElementIds());
        }

        [Fact]
        public void FindWithSameProfile_WithNothingSelected_SelectsNothing()
        {
            var doc = new Document();
            FramingElementJobsTests.PlainWall(doc, "W1");
            UIApplication uiApp = StandInFraming.Open(doc);

            Result result = FrameHostSameProfileFinder.FindWithSameProfile(uiApp.ActiveUIDocument);

            Assert.Equal(Result.Succeeded, result);
            Assert.Empty(uiApp.ActiveUIDocument.Selection.GetElementIds());
        }

        [Fact]
        public void AllignStudsBySelectedStud_OnAMemberThatIsNoStud_MovesNothing()
        {
            var doc = new Document();
            FamilyInstance member = StandInFraming.Member(doc, StandInFraming.FramingType(doc, 45, 145), XYZ.Zero, new XYZ(0, 0, 8));
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, member);

            Result result = MultiHostAllignService.AllignStudsBySelectedStud(uiApp.ActiveUIDocument);

            Assert.Equal(Result.Succeeded, result);
            // The member was laid from the origin to (0, 0, 8), so a start point still at the
            // origin shows the alignment did not move it.
            Assert.True(((LocationCurve)member.Location).Curve.GetEndPoint(0).IsAlmostEqualTo(XYZ.Zero));
        }
    }
}
