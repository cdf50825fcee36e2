/*
 * Realigns a wall's studs to a reference line through the project base coordinate, then flags the
 * frame's default vertical studs as grid-aligned. Each step swallows its own exceptions, so the
 * flag is set even when realignment throws, and the method then returns false.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Allign
{    
    public static class FrameAllignByProjectBasePointUtils
    {
        public static bool UpdateStudAllignemenByProjectBasePoint(
    WallFramingManager wallFramingMngr
  )
        {
            bool result = false;

            try
            {
                var walles = WallAndFrames.Get(wallFramingMngr);

                var projectBaseCoordinate = wallFramingMngr.FrameHost.Document.GetProjectBaseCoordinate();
                // The reference line starts at the project base coordinate and runs 10 units along
                // the frame normal.
                var projectBaseLine = LineUtils.NewLineBound(projectBaseCoordinate, projectBaseCoordinate + wallFramingMngr.FramesVectors.Normal * 10);

                DataClasses.DefaultConfig.Config.SpacingType spacingType = DataClasses.DefaultConfig.Config.SpacingType.Start;

                bool alignToTop = false;

                bool projectToSheathing = false;

                // Start spacing, no top alignment and no sheathing projection are fixed here; the
                // base line is the reference, and the returned value becomes the result.
                result = FrameAllignUtils.UpdateStudAllignement(null, wallFramingMngr.FrameHost.Document, walles, null, "", wallFramingMngr, wallFramingMngr.FrameHostProfile.ProfilePlane, projectBaseLine, null, spacingType, alignToTop, projectToSheathing);
            }
            catch
            {
            }
            try
            {
                wallFramingMngr.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid = true;
            }
            catch
            {
            }

            // True only when UpdateStudAllignement returned true without throwing.
            return result;
        }
    }
}
