/*
 * Combines the two plate miter passes into one IPlatesMiter: the empty-block pass runs first, then
 * the non-center pass runs over the same list. Where both passes qualify at a joint, the
 * non-center pass writes last, so its planes and flanges are the ones kept.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class SlopedNonSlopedMixedMiter : IPlatesMiter
    {
        private readonly PlatesDifferentSlopedHorizontalCountMiter _oneOfBlocksEmptyMiter;
        
        private readonly PlatesDifferentSlopedHorizontalCountAndNonCenterMiter _oneOfBlocksNonCenterMiter;

        public SlopedNonSlopedMixedMiter(TotalFrame frame, StudType plateType)
        {
            _oneOfBlocksEmptyMiter = new PlatesDifferentSlopedHorizontalCountMiter(frame, plateType);
            _oneOfBlocksNonCenterMiter = new PlatesDifferentSlopedHorizontalCountAndNonCenterMiter(frame, plateType);
        }

        /// <summary>
        /// Order matters: swapping the two calls would let the empty-block planes win at joints
        /// that both passes touch.
        /// </summary>
        public void Miter<T>(List<T> segments, bool fallbackRotateBySlope) where T : ProfileSegment
        {
            _oneOfBlocksEmptyMiter.Miter(segments, fallbackRotateBySlope);
            _oneOfBlocksNonCenterMiter.Miter(segments, fallbackRotateBySlope);
        }
    }
}
