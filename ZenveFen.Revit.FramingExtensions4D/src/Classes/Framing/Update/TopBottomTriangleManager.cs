/*
 * Moves the top and bottom plates of each triangular frame end so that they end where their lines
 * cross. For every side segment that is a triangle and has a profile curve, the start of that
 * curve is taken as the apex. The top plate and the bottom plate with an end closest to the apex
 * are picked, and their lines are intersected as unbounded lines. Each plate's end nearer the apex
 * is then moved onto that point. Location curves are changed in place, so the call needs an open
 * Revit transaction, and a failure at one end is caught before the loop goes on to the next.
 */
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// At a triangular frame end the top and the bottom plates run into one point: the ends of the
    /// top and the bottom plate nearest that point are set onto the point where their lines meet.
    /// </summary>
    public class TopBottomTriangleManager
    {
        private readonly WallFramingManager _frameManager;

        public TopBottomTriangleManager(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void FixTopBottomPlatesPositionsForTriangle()
        {
            var frame = _frameManager.Frame;
            var doc = _frameManager.FrameHost.Document;
            foreach (var frameEnd in (frame.SideSegments ?? new System.Collections.Generic.List<EndFrameSegment>())
                         .Where(x => x != null && x.IsTriangle() && x.ProfileCurve != null))
            {
                try
                {
                    var apex = frameEnd.ProfileCurve.GetStartPoint();
                    // Beams without a location curve rank last through double.MaxValue. With no
                    // beams at all, FirstOrDefault gives null, which the line check below turns
                    // into a skip.
                    var top = frame.GetAllTopPlateBeams(doc).OrderBy(x => DistanceToNearestEnd(x, apex)).FirstOrDefault();
                    var bottom = frame.GetAllBottomPlateBeams(doc).OrderBy(x => DistanceToNearestEnd(x, apex)).FirstOrDefault();
                    var topLine = (top?.Location as LocationCurve)?.Curve as Line;
                    var bottomLine = (bottom?.Location as LocationCurve)?.Curve as Line;
                    if (topLine == null || bottomLine == null)
                    {
                        continue;
                    }

                    // Unbound lines meet even where the plates stop short of each other. Parallel
                    // lines give null, and that end is left as it is.
                    var meeting = CurveUtils.MakeUnbound(topLine).GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(bottomLine));
                    if (meeting == null)
                    {
                        continue;
                    }

                    MoveNearestEnd(top, topLine, apex, meeting);
                    MoveNearestEnd(bottom, bottomLine, apex, meeting);
                }
                catch
                {
                }
            }
        }

        private static double DistanceToNearestEnd(Element beam, XYZ point)
        {
            var curve = (beam.Location as LocationCurve)?.Curve;
            return curve == null ? double.MaxValue : System.Math.Min(curve.GetEndPoint(0).DistanceTo(point), curve.GetEndPoint(1).DistanceTo(point));
        }

        private static void MoveNearestEnd(Element beam, Line line, XYZ apex, XYZ meeting)
        {
            var start = line.GetEndPoint(0);
            var end = line.GetEndPoint(1);
            // A tie goes to the start point. Example: a line from (0,0,0) to (10,0,0) with the
            // apex at (12,0,0) keeps its start and becomes (0,0,0) to the meeting point.
            var moved = start.DistanceTo(apex) <= end.DistanceTo(apex)
                ? LineUtils.NewLineBound(meeting, end)
                : LineUtils.NewLineBound(start, meeting);
            if (moved != null)
            {
                ((LocationCurve)beam.Location).Curve = moved;
            }
        }
    }
}
