using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D.Split
{
    /// <summary>
    /// Split Stud and Delete Stud Split, from after Split Stud's settings dialog (WPF) up to the
    /// frame's update, which reaches the framing configuration (WPF): the split is recorded as
    /// PromptToSplitStud records it, the update's stud lines are taken as the nogging update
    /// takes them, and the split is removed by the beam number that the pieces record.
    /// </summary>
    public class StudSplitTests
    {
        [Fact]
        public void SplitStud_OnTheSecondBeamOfADoubleStud_SplitsThatBeam_AndDeleteStudSplitRemovesTheSplit()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out _, out _);
            FamilyInstance second = StandInFraming.Member(doc, stud.Symbol, new XYZ(2.15, 0, 0), new XYZ(2.15, 0, 8));
            TotalFrame frame = WallAndFrames.Get(wall).Frames[0];
            VerticalFrameSegment segment = frame.VerticalSegmentGroups[0].Segments[0];
            segment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(second));
            segment.TMP_TAG2 = SearchInFrameUtils.GetBeamNumberInSegment(frame, second.UniqueId, doc);
            new StudSplitter(frame, doc).AddStudToSplitedStuds(segment, new StudSplitSettings());
            var profile = new CalculatedOutterProfile();

            ElementToSplitInfo line = Assert.Single(new VerticalFreeNoggingsFromHorSplitter(new FramingHost(wall), frame,
                Plane.CreateByNormalAndOrigin(XYZ.BasisY, XYZ.Zero)).GetSplitedStudsLines(ref profile));
            frame.SplitsOfFrame.StudSplits.RevoveAllSplitsForOriginalStud(line.SegmentUID,
                SearchInFrameUtils.GetBeamNumberInSegment(frame, line.SegmentBeamUID, doc));

            Assert.Same(second, line.SegmentBeam);
            Assert.Empty(frame.SplitsOfFrame.StudSplits.Splits);
        }
    }
}
