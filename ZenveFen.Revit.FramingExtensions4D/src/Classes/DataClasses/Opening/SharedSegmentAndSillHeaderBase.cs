using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// What a shared sill or header of joined openings stands on: the opening segment that the
    /// openings share, with the joins between them.
    /// </summary>
    public class SharedSegmentAndSillHeaderBase
    {
        public string Uid { get; set; } = Guid.NewGuid().ToString();

        public SharedOpeningSegmentWithInBetweens SharedSegment { get; set; }

        /// <summary>
        /// Whether the shared segment is shared by the opening with this UniqueId.
        /// </summary>
        public bool ContainsSegmentByOpeningUid(string openingUid)
        {
            return SharedSegment?.SharedSegment?.SharedBetween?.Contains(openingUid) == true;
        }
    }
}
