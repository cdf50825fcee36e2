/*
 * Stretches the header, top support header and sill lines of an opening cut out of a frame side,
 * so that their side end reaches the frame's end segment. The target is the plane through the
 * start of that end segment, with the frame's left-to-right direction as its normal. Each line's
 * end at that side is replaced by the line's crossing with the plane. An opening cut out of both
 * sides is extended both ways, left first.
 */
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    /// <summary>
    /// The header, top support header and sill of an opening cut out of a side of the frame reach
    /// to the frame's end at that side.
    /// </summary>
    public class ExtendSideCutOutOpeningToFrameEndService
    {
        private readonly WallFramingManager _frameManager;

        public ExtendSideCutOutOpeningToFrameEndService(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void ExtendIfNeeded(FrameOpening fOpening)
        {
            var profile = fOpening?.OpeningInfo?.ProfileOfOpening;
            if (profile == null)
            {
                return;
            }
            var frame = _frameManager.Frame;
            if (SideCutOutOpeningManager.IsLeftSideCutOutOpening(profile))
            {
                Extend(fOpening, frame.GetLeftEndFrameSegment(), true);
            }
            if (SideCutOutOpeningManager.IsRightSideCutOutOpening(profile))
            {
                Extend(fOpening, frame.GetRightEndFrameSegment(), false);
            }
        }

        private void Extend(FrameOpening fOpening, EndFrameSegment end, bool left)
        {
            var endPoint = end?.ProfileCurve?.GetStartPoint();
            if (endPoint == null)
            {
                return;
            }
            var leftToRight = _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight;
            var plane = leftToRight.NewPlane(endPoint);
            var segments = new FrameOpeningSegment[]
            {
                fOpening.OpeningHeader?.TopSegment, fOpening.TopSupportHeader?.TopSegment, fOpening.OpeningSill?.BottomSegment
            };
            foreach (var segment in segments.Where(x => x?.ProfileCurve != null))
            {
                var line = segment.ProfileCurve.GetLine();
                // A segment with no line keeps its curve, and so does one whose line yields no
                // crossing with the plane.
                var reach = line == null ? null : IntersectionUtils.LinePlaneIntersection(plane, line);
                if (reach == null)
                {
                    continue;
                }
                // The end standing at the frame's side is the one moved to the frame end.
                var p0 = line.GetEndPoint(0);
                var p1 = line.GetEndPoint(1);
                // The end with the smaller left-to-right projection is the left one. For example,
                // with p0 at 2 and p1 at 8 along that direction, the left side replaces p0 with
                // the crossing point, while the right side would replace p1.
                var p0IsAtSide = left == (p0.DotProduct(leftToRight) < p1.DotProduct(leftToRight));
                var extended = p0IsAtSide ? Line.CreateBound(reach, p1) : Line.CreateBound(p0, reach);
                segment.ProfileCurve.SetCurve(extended);
            }
        }
    }
}
