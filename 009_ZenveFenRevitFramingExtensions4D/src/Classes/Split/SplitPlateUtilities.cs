using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Splitting of top and bottom plates.
    /// </summary>
    public static class SplitPlateUtilities
    {
        /// <summary>
        /// The box of a gap in the layer where a wall joins in a T: as wide as the gap
        /// (SplitOffset) along the wall, centred on the split plane's origin, flat in the layer's
        /// plane; it is marked as a gap. Null without a split plane.
        /// </summary>
        public static OrientedXYZBox GetGapBox(XYZ wallNormal, XYZ startToEndDirection, SegmentSplitInfo gap)
        {
            var middle = gap?.SplitPlane?.FramePlane?.Origin;
            if (middle == null)
            {
                return null;
            }
            var halfWidth = startToEndDirection.Normalize() * (gap.SplitOffset / 2);
            var start = middle - halfWidth;
            var end = middle + halfWidth;
            return new OrientedXYZBox(start, end, start, end, wallNormal, startToEndDirection) { IsGap = true };
        }
    }
}
