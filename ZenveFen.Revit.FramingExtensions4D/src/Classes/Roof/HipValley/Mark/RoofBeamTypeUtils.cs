/*
 * Gives the name of each RoofBeamType as the user sees it, from localization when a string exists
 * and otherwise from an English default.
 */
using ZenveFen.ElementUtils;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark
{
    /// <summary>
    /// The names of the roof beam kinds as the user sees them.
    /// </summary>
    public static class RoofBeamTypeUtils
    {
        public static string GetCaption(this RoofBeamType roofBeamType)
        {
            // The key is the prefix plus the member name; for example, HipRafter reads
            // "globalCaptionRoofBeamTypeHipRafter", with "Hip rafter" as the fallback.
            return Localization.GetString("globalCaptionRoofBeamType" + roofBeamType, GetDefaultCaption(roofBeamType));
        }

        private static string GetDefaultCaption(RoofBeamType roofBeamType)
        {
            switch (roofBeamType)
            {
                case RoofBeamType.Girder: return "Girder";
                case RoofBeamType.Sleeper: return "Sleeper";
                case RoofBeamType.HipRafter: return "Hip rafter";
                case RoofBeamType.ValleyRafter: return "Valley rafter";
                case RoofBeamType.RidgeBeam: return "Ridge beam";
                case RoofBeamType.GirderTruss: return "Girder truss";
                case RoofBeamType.SleeperJoist: return "Sleeper joist";
                // Any member not listed shows its enum name unchanged.
                default: return roofBeamType.ToString();
            }
        }
    }
}
