using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    /// <summary>
    /// Finds the top or bottom profile segment that a vertical member's end meets: the segment
    /// whose line passes nearest to the end point, within the tolerance.
    /// </summary>
    public class ConnectsToTopBottomProfileHelper
    {
        /// <summary>The host's short curve tolerance: an end this close to a segment's line meets it.</summary>
        private const double MinimalTolerance = 1.0 / 256.0;

        private readonly List<ProfileSegment> _topSegments;
        private readonly List<ProfileSegment> _bottomSegments;
        private double _tolerance;

        private ConnectsToTopBottomProfileHelper(IEnumerable<ProfileSegment> topSegments, IEnumerable<ProfileSegment> bottomSegments, double tolerance)
        {
            _topSegments = topSegments.Where(x => x?.ProfileCurve?.GetCurve() != null).ToList();
            _bottomSegments = bottomSegments.Where(x => x?.ProfileCurve?.GetCurve() != null).ToList();
            SetTolerance(tolerance);
        }

        /// <summary>The helper over the frame's own top and bottom plate segments.</summary>
        public static ConnectsToTopBottomProfileHelper GetFromFrame(TotalFrame frame, double tolerance = 0)
        {
            return new ConnectsToTopBottomProfileHelper(frame.GetTopPlateSegments(), frame.GetBottomPlateSegments(false), tolerance);
        }

        /// <summary>The helper over the segments of the profiles that the frame manager has worked out as needed.</summary>
        public static ConnectsToTopBottomProfileHelper GetFromNeededFrameManager(WallFramingManager frameManager, double tolerance = 0)
        {
            TopProfileModel top = frameManager.NeededTopProfileModel;
            BottomProfileModel bottom = frameManager.NeededBottomProfileModel;
            var topSegments = new List<ProfileSegment>();
            topSegments.AddRange(top?.LeftSegmentGroup?.Segments ?? Enumerable.Empty<ProfileSegment>());
            topSegments.AddRange(top?.RightSegmentGroup?.Segments ?? Enumerable.Empty<ProfileSegment>());
            var bottomSegments = new List<ProfileSegment>();
            bottomSegments.AddRange(bottom?.LeftSegmentGroup?.Segments ?? Enumerable.Empty<ProfileSegment>());
            bottomSegments.AddRange(bottom?.RightSegmentGroup?.Segments ?? Enumerable.Empty<ProfileSegment>());
            return new ConnectsToTopBottomProfileHelper(topSegments, bottomSegments, tolerance);
        }

        /// <summary>How far from a segment's line an end may lie and still meet it (never below the short curve tolerance).</summary>
        public void SetTolerance(double tolerance)
        {
            _tolerance = System.Math.Max(tolerance, MinimalTolerance);
        }

        public string GetConnectedTopSegmentUid(XYZ point) => GetConnectedTopSegmentUid(point, out _);

        public string GetConnectedBottomSegmentUid(XYZ point) => GetConnectedBottomSegmentUid(point, out _);

        /// <summary>The uid of the top segment that the point meets, and the point on its line; null when none is near enough.</summary>
        public string GetConnectedTopSegmentUid(XYZ point, out XYZ attachPoint)
        {
            return Find(_topSegments, point, out attachPoint);
        }

        public string GetConnectedBottomSegmentUid(XYZ point, out XYZ attachPoint)
        {
            return Find(_bottomSegments, point, out attachPoint);
        }

        private string Find(List<ProfileSegment> segments, XYZ point, out XYZ attachPoint)
        {
            attachPoint = null;
            if (point == null)
            {
                return null;
            }
            ProfileSegment best = null;
            double bestDistance = double.MaxValue;
            foreach (ProfileSegment segment in segments)
            {
                IntersectionResult projection = segment.ProfileCurve.GetCurve().Project(point);
                if (projection != null && projection.Distance < bestDistance)
                {
                    bestDistance = projection.Distance;
                    best = segment;
                    attachPoint = projection.XYZPoint;
                }
            }
            if (best == null || bestDistance > _tolerance)
            {
                attachPoint = null;
                return null;
            }
            return best.UID;
        }
    }
}
