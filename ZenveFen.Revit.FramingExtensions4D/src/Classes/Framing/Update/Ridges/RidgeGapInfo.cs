/*
 * Plain data for one ridge gap: the ridge, the profile segments on its left and right, a ridge
 * beam count, and the ridge block whose definition decides the gap.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class RidgeGapInfo
    {
        public Ridge Ridge;
        public ProfileSegment SegmentOnLeft;
        public ProfileSegment SegmentOnRight;
        public int CountOfRidgeBeams;
        public RidgeBlock RidgeBlock;
    }
}
