using System.Collections.Generic;
using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Lays a new frame's studs: the stud layout (by spacing, or aligned with the openings) gives
    /// the left and right groups, which the frame takes, and each stud gets the beams of the
    /// frame's stud block.
    /// </summary>
    public class StudsCreatorCustom : StudCreatorUpdaterBase, IStudsCreator
    {
        public StudsCreatorCustom(WallFramingManager frameManager, FrameBoxes frameBoxes) : base(frameManager, frameBoxes)
        {
        }

        /// <summary>Lays the studs; true when the user stopped the work.</summary>
        public bool CreateStuds()
        {
            IStudsCalculator calculator = StudsCalculatorFactory.Create(_frameManager);
            calculator.GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftStuds, out VerticalFrameSegmentGroup rightStuds);
            foreach (VerticalFrameSegmentGroup old in _frameManager.Frame.VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>())
            {
                old?.Segments?.ForEach(x => x?.RemoveAllBeams(_doc));
            }
            _frameManager.Frame.VerticalSegmentGroups = new List<VerticalFrameSegmentGroup>();
            var updater = new StudsUpdaterCustom(_frameManager, FrameBoxes, _frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.Block);
            foreach (VerticalFrameSegmentGroup group in new[] { leftStuds, rightStuds })
            {
                if (group == null)
                {
                    continue;
                }
                _frameManager.Frame.VerticalSegmentGroups.Add(group);
                foreach (VerticalFrameSegment stud in group.Segments)
                {
                    updater.GetWrappedUpdater().UpdateVertical(stud);
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
