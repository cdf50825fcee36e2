using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public static class BracingPickedPointInfoUtils
    {
        /// <summary>
        /// What an end of a brace picked on a member knows: the member and whether it lies along
        /// the frame or stands upright, the member of the other kind that it meets nearest the
        /// picked point (a plate for a stud, a stud for a plate), the point where the two cross
        /// (the picked point when there is no such member), and the side of the member the brace
        /// was drawn to.
        /// </summary>
        public static BracingPickedPointInfo GetBraceEndInfo(Document doc, XYZ pickedPoint, TotalFrame frame, Curve memberCurve, bool isHorizontal, Plane plane,
            XYZ sideVector, LineBeamAndSegmentUID pickedBeam, BracingInfo braceSettings)
        {
            var info = new BracingPickedPointInfo(pickedBeam?.SegmentBeam)
            {
                PickedSegmentType = isHorizontal ? BracePickedType.Horizontal : BracePickedType.Vertical,
                IntersectionPoint = pickedPoint,
                ClosestIntersectingSegmentType = isHorizontal ? BracePickedType.Vertical : BracePickedType.Horizontal,
            };
            if (sideVector != null)
            {
                var stored = new ZenveFen.Revit.Extentions.Serialization.XYZ(sideVector);
                if (isHorizontal)
                {
                    info.HorizontalPlatePickedToSideVector = stored;
                }
                else
                {
                    info.VerticalStudPickedToSideVector = stored;
                }
            }
            info.ClosestIntersectingSegment = isHorizontal ? NearestVertical(frame, doc, pickedPoint) : NearestPlate(frame, doc, pickedPoint);
            // The end stands where the picked member crosses that member (both taken endless on the
            // plane), as FrameSupportBraceCreator takes it; the brace's offsets move it off there.
            Line other = info.ClosestIntersectingSegment?.SegmentLine;
            if (other != null)
            {
                info.IntersectionPoint = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(memberCurve), CurveUtils.MakeUnbound(other), plane) ?? pickedPoint;
            }
            return info;
        }

        private static LineBeamAndSegmentUID NearestPlate(TotalFrame frame, Document doc, XYZ point)
        {
            var plates = frame.GetTopPlateSegments().Select(x => (ProfileSegment)x).Select(x => (x, StudType.TopStud))
                .Concat(frame.GetBottomPlateSegments(false).Select(x => (x, StudType.BottomStud)))
                .Where(x => x.Item1?.ProfileCurve?.GetLine() != null)
                .OrderBy(x => x.Item1.ProfileCurve.GetLine().Distance(point)).FirstOrDefault();
            return plates.Item1 == null
                ? null
                : new LineBeamAndSegmentUID(plates.Item1.ProfileCurve.GetLine(), plates.Item1.UID, plates.Item1.GetAllBeams(doc).FirstOrDefault(), plates.Item2);
        }

        private static LineBeamAndSegmentUID NearestVertical(TotalFrame frame, Document doc, XYZ point)
        {
            var verticals = (frame.VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>()).Where(x => x?.Segments != null)
                .SelectMany(x => x.Segments).Where(x => x?.ProfileCurve?.GetLine() != null)
                .Select(x => (x.ProfileCurve.GetLine(), x.UID, x.GetAllBeams(doc).FirstOrDefault(), StudType.VerticalStud))
                .Concat((frame.SideSegments ?? new List<EndFrameSegment>()).Where(x => x?.ProfileCurve?.GetLine() != null)
                    .Select(x => (x.ProfileCurve.GetLine(), x.UID, x.GetAllBeams(doc).FirstOrDefault(), StudType.WallEndStud)))
                .OrderBy(x => x.Item1.Distance(point)).ToList();
            if (verticals.Count == 0)
            {
                return null;
            }
            var nearest = verticals[0];
            return new LineBeamAndSegmentUID(nearest.Item1, nearest.Item2, nearest.Item3, nearest.Item4);
        }
    }
}
