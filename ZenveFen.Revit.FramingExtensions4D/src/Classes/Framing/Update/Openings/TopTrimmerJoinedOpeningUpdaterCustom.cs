using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Places the top trimmers under an end of a header of a joined opening: the trimmer's segment
    /// stands from the frame's profile below up to the header end that its line starts under, and
    /// the members of the trimmer block are laid on it, from it along the push direction.
    /// </summary>
    public class TopTrimmerJoinedOpeningUpdaterCustom
    {
        private readonly WallFramingManager _frameManager;
        private readonly IProfileIntersectionProvider _intersectManager;

        public TopTrimmerJoinedOpeningUpdaterCustom(WallFramingManager frameManager, IProfileIntersectionProvider intersectManager)
        {
            _frameManager = frameManager;
            _intersectManager = intersectManager;
        }

        public void Update(VerticalFrameSegment segment, CustomConnectionBase block, XYZ pushVector, double offset, string openingUid,
            SharedSegmentAndHeaderSimple header)
        {
            var line = segment?.ProfileCurve?.GetLine();
            if (line == null)
            {
                return;
            }

            var doc = _frameManager.FrameHost.Document;
            var bottomToTop = _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
            var top = (line.GetEndPoint(1) - line.GetEndPoint(0)).DotProduct(bottomToTop) > 0 ? line.GetEndPoint(1) : line.GetEndPoint(0);
            _intersectManager.ProvideIntersection(doc, top, bottomToTop, out XYZ frameBottom, out XYZ frameTop);
            if (frameBottom != null)
            {
                var bottom = top + bottomToTop * (frameBottom - top).DotProduct(bottomToTop);
                if ((top - bottom).DotProduct(bottomToTop) > 1e-6)
                {
                    segment.ProfileCurve.SetCurve(Line.CreateBound(bottom, top));
                }
            }

            new TrimmerUpdater(_frameManager, _frameManager.FrameHost, _frameManager.Frame, _frameManager.FrameHostLevel, _intersectManager)
                .PlaceBlock(block, segment, pushVector, offset, openingUid, StudType.TopTrimmerStud);
        }
    }
}
