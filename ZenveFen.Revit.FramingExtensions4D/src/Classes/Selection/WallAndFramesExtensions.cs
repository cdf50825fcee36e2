/*
 * Extension checks that report whether a framing host's location curve is an arc and show a
 * localized warning when it is. The WallAndFrames overload can suppress the warning for callers
 * that already showed it. A null wrapper or a null host gives false.
 */
using Ac.Mui;
using ZenveFen.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Windows.Forms;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.Extentions.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public static class WallAndFramesExtensions
    {
        public static bool IsArc(this WallAndFrames frame, bool errorAlreadyShown = false)
        {
            var location = frame?.FrameHost?.ParentHost.GetLocationCurveCurve();
            if (location is Arc)
            {
                if (!errorAlreadyShown)
                {
                    MessageBoxUtilities.ShowMessage(Localization.GetString("messageThisFunctionNotAvailableForArcWalls"), MessageBoxIcon.Warning, true);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// This overload shows the warning for every arc, with no way to suppress it.
        /// </summary>
        public static bool IsArc(this FramingHost frameHost)
        {
            var location = frameHost?.ParentHost.GetLocationCurveCurve();
            if (location is Arc)
            {
                MessageBoxUtilities.ShowMessage(Localization.GetString("messageThisFunctionNotAvailableForArcWalls"), MessageBoxIcon.Warning, true);
                return true;
            }
            return false;
        }
    }
}
