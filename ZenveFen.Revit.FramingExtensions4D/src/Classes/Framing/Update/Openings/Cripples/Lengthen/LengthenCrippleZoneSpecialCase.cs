using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen
{
    /// <summary>
    /// The special case of the cripple zone: a stepped header or sill, whose top (or bottom) is
    /// level lines joined by an upright step (vertical, then horizontal, then a higher horizontal).
    /// </summary>
    public static class LengthenCrippleZoneSpecialCase
    {
        public static bool IsSpecialCase(FrameOpening fOpening, TotalFrame frame)
        {
            var profile = fOpening?.OpeningInfo?.ProfileOfOpening;
            var fv = frame?.CommonWallFrameInfo?.FrameV;
            if (profile == null || fv == null)
            {
                return false;
            }
            return IsStepped(profile.TopCurves, fv.LeftToRight, fv.BottomToTop) || IsStepped(profile.BottomCurves, fv.LeftToRight, fv.BottomToTop);
        }

        private static bool IsStepped(List<Curve> curves, XYZ horizontal, XYZ vertical)
        {
            var lines = curves?.OfType<Line>().ToList();
            if (lines == null || lines.Count < 3)
            {
                return false;
            }
            return lines.Any(x => x.Direction.CrossProduct(vertical).IsZeroLength())
                   && lines.Count(x => x.Direction.CrossProduct(horizontal).IsZeroLength()) >= 2;
        }
    }
}
