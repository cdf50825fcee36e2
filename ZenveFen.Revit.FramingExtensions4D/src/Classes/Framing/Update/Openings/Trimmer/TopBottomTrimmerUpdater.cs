using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    /// <summary>
    /// Places an opening's top trimmers (from the top of the header up to the top of the frame)
    /// or its bottom trimmers (from the bottom of the frame up to the underside of the sill). On
    /// each valid side that the opening's top (or bottom) trimmer type lays members on, a vertical
    /// segment stands where the trimmers do, at the side of the opening, and the members of the
    /// side's block are laid on it from the opening outwards, as the trimmers are. A side without
    /// members, or whose line can't be found, loses its segment and members.
    /// </summary>
    public class TopBottomTrimmerUpdater : IUpdater
    {
        private readonly FrameOpening _fOpening;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly bool _isTop;
        private readonly TrimmerUpdater _trimmerUpdater;

        public TopBottomTrimmerUpdater(WallFramingManager frameManager, FramingHost frameHost, Document doc, TotalFrame frame,
            FrameOpening fOpening, Level level, IProfileIntersectionProvider intersectManager, bool isTop)
        {
            _fOpening = fOpening;
            _frame = frame;
            _doc = doc;
            _isTop = isTop;
            _trimmerUpdater = new TrimmerUpdater(frameManager, frameHost, frame, level, intersectManager);
        }

        public void Update()
        {
            var fv = _frame.CommonWallFrameInfo.FrameV;
            var manager = GetManager();
            manager.AttachedToOpeningUid = _fOpening.OpeningInfo.OpeningUID;
            var customType = _isTop ? _fOpening.OpeningSettings?.CustomTopTrimmerType : _fOpening.OpeningSettings?.CustomBottomTrimmerType;
            var trimmerType = _isTop ? TrimmerType.HeaderToTopFrame : TrimmerType.BottomFrameToSill;

            foreach (var side in new[] { FrameSide.Left, FrameSide.Right })
            {
                var group = TrimmerUpdater.GetSideGroup(manager, side);
                var isSideValid = side == FrameSide.Left
                    ? _fOpening.OpeningInfo.IsOpeningLeftSideValid()
                    : _fOpening.OpeningInfo.IsOpeningRightSideValid();
                var line = isSideValid && customType.HasCount(side) ? _trimmerUpdater.GetTrimmerLine(_fOpening, side, trimmerType) : null;
                if (line == null)
                {
                    TrimmerUpdater.RemoveSide(group, _doc);
                    continue;
                }

                var segment = TrimmerUpdater.SetSideSegment(group, line, side);
                var pushVector = side == FrameSide.Left ? fv.LeftToRight.Negate() : fv.LeftToRight;
                _trimmerUpdater.PlaceBlock(customType.GetCustomConnection(side == FrameSide.Left), segment, pushVector, 0,
                    _fOpening.OpeningInfo.OpeningUID, _isTop ? StudType.TopTrimmerStud : StudType.BottomTrimmerStud);
            }
        }

        /// <summary>The opening's top (or bottom) trimmer manager, made empty where missing.</summary>
        private TrimmerStudManager GetManager()
        {
            if (_isTop)
            {
                return _fOpening.TopTrimmerStudsManager ?? (_fOpening.TopTrimmerStudsManager = new TopTrimmerStudManager(0));
            }
            return _fOpening.BottomTrimmerStudsManager ?? (_fOpening.BottomTrimmerStudsManager = new BottomTrimmerStudManager(0));
        }
    }
}
