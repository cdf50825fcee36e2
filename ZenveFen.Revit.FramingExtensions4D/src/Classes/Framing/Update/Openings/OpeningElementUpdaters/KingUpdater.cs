using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// Places an opening's kings: on each valid side that the king type counts members for, a
    /// full-height segment (bottom to top of the frame) outside the trimmers, moved out further by
    /// the side's additional king offset, with the members of the side's custom king block laid
    /// from it outwards. A king that can't stand in the frame there is deleted and told to the
    /// deleted elements manager, which later brings the headers back to what is left.
    /// </summary>
    public class KingUpdater
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;
        private readonly FrameOpening _fOpening;
        private readonly Level _level;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly WallFramingManager _frameManager;
        private readonly IDeletedVerticalOpeningElementsManager _deletedElementManager;
        private readonly Document _doc;

        public KingUpdater(FramingHost frameHost, TotalFrame frame, FrameOpening fOpening, Level level,
            IProfileIntersectionProvider intersectManager, WallFramingManager frameManager,
            IDeletedVerticalOpeningElementsManager deletedElementManager)
        {
            _frameHost = frameHost;
            _frame = frame;
            _fOpening = fOpening;
            _level = level;
            _intersectManager = intersectManager;
            _frameManager = frameManager;
            _deletedElementManager = deletedElementManager;
            _doc = frameHost.Document;
        }

        public void CreateUpdateKingStuds(FrameOpening fOpening)
        {
            var fv = _frame.CommonWallFrameInfo.FrameV;
            var manager = fOpening.KingStudsManager ??
                          (fOpening.KingStudsManager = new KingStudManagerWithCustomBlock(0, fOpening.OpeningSettings.CustomKingType));
            manager.AttachedToOpeningUid = fOpening.OpeningInfo.OpeningUID;
            var customKingManager = fOpening.GetCustomKingManager(_doc, _frame);
            var placer = new TrimmerUpdater(_frameManager, _frameHost, _frame, _level, _intersectManager);

            foreach (var side in new[] { FrameSide.Left, FrameSide.Right })
            {
                var group = TrimmerUpdater.GetSideGroup(manager, side);

                var isSideValid = side == FrameSide.Left
                    ? fOpening.OpeningInfo.IsOpeningLeftSideValid()
                    : fOpening.OpeningInfo.IsOpeningRightSideValid();
                if (!isSideValid || !customKingManager.HasCount(side))
                {
                    TrimmerUpdater.RemoveSide(group, _doc);
                    continue;
                }

                var pushVector = side == FrameSide.Left ? fv.LeftToRight.Negate() : fv.LeftToRight;
                var line = GetKingLine(fOpening, side, pushVector, manager);
                if (line == null)
                {
                    if (group.Segments.Any(x => x?.GetAllBeams(_doc).Any() == true))
                    {
                        _deletedElementManager?.Add(new DeletedVerticalOpeningElementInfo { FrameElementType = StudType.KingStud, FrameSide = side });
                    }
                    TrimmerUpdater.RemoveSide(group, _doc);
                    continue;
                }

                var segment = TrimmerUpdater.SetSideSegment(group, line, side);
                var block = side == FrameSide.Left
                    ? customKingManager.CustomKingType.CustomKingTypeLeft
                    : customKingManager.CustomKingType.CustomKingTypeRight;
                placer.PlaceBlock(block, segment, pushVector, 0, fOpening.OpeningInfo.OpeningUID, StudType.KingStud);
            }
        }

        /// <summary>
        /// The king's line, bottom to top of the frame, at the side of the opening moved outwards
        /// past the trimmers and by the side's additional king offset; null where the frame's
        /// profile is not met there.
        /// </summary>
        private Line GetKingLine(FrameOpening fOpening, FrameSide side, XYZ pushVector, KingStudManager manager)
        {
            var fv = _frame.CommonWallFrameInfo.FrameV;
            var edge = side == FrameSide.Left
                ? fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, fOpening, true, true)
                : fOpening.OpeningInfo.GetRightCurveWithOpeningOffset(fv, fOpening, true, true);
            if (edge == null)
            {
                return null;
            }
            var trimmers = fOpening.TrimmerStudsManager;
            var trimmersWidth = trimmers != null && trimmers.HasCount(side) ? trimmers.GetOffsetWidth(side) : 0;
            var point = edge.GetEndPoint(0) + pushVector * (trimmersWidth + manager.GetAdditionalOffset(side));
            _intersectManager.ProvideIntersection(_doc, point, fv.BottomToTop, out XYZ bottom, out XYZ top);
            if (bottom == null || top == null || (top - bottom).DotProduct(fv.BottomToTop) <= 1e-6)
            {
                return null;
            }
            return Line.CreateBound(bottom, top);
        }
    }
}
