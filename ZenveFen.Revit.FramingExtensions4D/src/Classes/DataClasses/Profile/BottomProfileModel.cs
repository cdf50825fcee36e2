using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>A bottom profile with the nodes where its segments meet.</summary>
    public class BottomProfileModel : BottomProfileModelBase
    {
        public BottomProfileModel()
        {
        }

        public List<BottomProfileNode> ProfileNodes { get; set; } = new List<BottomProfileNode>();

        /// <summary>The whole plates that openings cut this profile's segments from, each once.</summary>
        public List<ProfileSegment> GetBottomPlateUnCutSegments()
        {
            var segments = new List<ProfileSegment>();
            segments.AddRange((IEnumerable<ProfileSegment>)LeftSegmentGroup?.Segments ?? Enumerable.Empty<ProfileSegment>());
            segments.AddRange((IEnumerable<ProfileSegment>)RightSegmentGroup?.Segments ?? Enumerable.Empty<ProfileSegment>());
            return segments.Where(x => x?.UnCutSegment != null).Select(x => x.UnCutSegment).Distinct().ToList();
        }
    }
}
