using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    /// <summary>The profile that a frame's studs are laid between.</summary>
    public static class TopBottomProfileDetector
    {
        /// <summary>
        /// The lines of the top and bottom profiles that the frame manager worked out as needed
        /// (with the frame's offsets); the host's profile when it has none.
        /// </summary>
        public static CurveArray GetFrameFrameHostProfileForStuds(WallFramingManager frameManager)
        {
            var result = new CurveArray();
            TopProfileModel top = frameManager.NeededTopProfileModel;
            BottomProfileModel bottom = frameManager.NeededBottomProfileModel;
            var segments = Enumerable.Empty<ProfileSegment>()
                .Concat(top?.LeftSegmentGroup?.Segments ?? Enumerable.Empty<ProfileSegment>())
                .Concat(top?.RightSegmentGroup?.Segments ?? Enumerable.Empty<ProfileSegment>())
                .Concat(bottom?.LeftSegmentGroup?.Segments ?? Enumerable.Empty<ProfileSegment>())
                .Concat(bottom?.RightSegmentGroup?.Segments ?? Enumerable.Empty<ProfileSegment>());
            foreach (Curve curve in segments.Select(x => x?.ProfileCurve?.GetCurve()).Where(x => x != null))
            {
                result.Append(curve);
            }
            return result.Size > 0 ? result : frameManager.FrameHostProfile.Profile;
        }
    }
}
