using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D.Split
{
    /// <summary>
    /// Split Stud and Delete Stud Split, from after Split Stud's settings dialog (WPF) up to the
    /// frame's update, which reaches WPF types (the framing configuration, the join items of the
    /// lines to split): the split is recorded as PromptToSplitStud records it, the beam to split is
    /// the first of the segment to split (as VerticalFreeNoggingsFromHorSplitter takes it), and the
    /// split is removed by that beam's number, which the pieces record.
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
            StudSplitInstance split = Assert.Single(frame.SplitsOfFrame.StudSplits.Splits);

            VerticalFrameSegment toSplit = split.GetSegmentToSplit(frame, doc);
            FamilyInstance beam = toSplit.GetAllBeams(doc)[0];
            frame.SplitsOfFrame.StudSplits.RevoveAllSplitsForOriginalStud(StudSplitter.GetStudSegmentUid(toSplit),
                SearchInFrameUtils.GetBeamNumberInSegment(frame, beam.UniqueId, doc));

            Assert.Same(second, beam);
            Assert.Empty(frame.SplitsOfFrame.StudSplits.Splits);
        }
    }
}
