using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    /// <summary>
    /// Whether the top (or bottom) of an opening's profile is more than one level line, so that a
    /// header (or sill) frame follows it.
    /// </summary>
    public static class HeaderFrameProfileUtils
    {
        /// <summary>True when a top curve of the profile is not a line along the horizontal direction.</summary>
        public static bool IsTopProfileComplex(ProfileCurveModel profile, XYZ horizontalVector)
        {
            return IsComplex(profile?.TopCurves, horizontalVector);
        }

        /// <summary>True when a bottom curve of the profile is not a line along the horizontal direction.</summary>
        public static bool IsBottomProfileComplex(ProfileCurveModel profile, XYZ horizontalVector)
        {
            return IsComplex(profile?.BottomCurves, horizontalVector);
        }

        private static bool IsComplex(List<Curve> curves, XYZ horizontalVector)
        {
            return curves != null && curves.Any(c => !(c is Line line) || !line.Direction.CrossProduct(horizontalVector.Normalize()).IsZeroLength());
        }
    }
}
