/*
 * Returns the plate miter for a frame and plate type: each call creates a new
 * SlopedNonSlopedMixedMiter, which runs the empty-block pass and then the non-center pass.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public static class PlateMiterFactory
    {
        public static IPlatesMiter Create(TotalFrame frame, StudType plateType)
        {
            return new SlopedNonSlopedMixedMiter(frame, plateType);
        }
    }
}
