/*
 * Miters a list of segments of any ProfileSegment subtype, with a flag allowing a fallback of
 * rotating by slope.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public interface IPlatesMiter
    {
        void Miter<T>(List<T> segments, bool fallbackRotateBySlope) where T : ProfileSegment;
    }
}
