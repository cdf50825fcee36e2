/*
 * Thin wrapper that builds a TopCrippleRidgeUpdaterCustom from the frame manager, frame boxes,
 * bottom intersection and ridge block, and exposes CreateUpdate, which runs its vertical update
 * for one ridge. The constructor dereferences ridgeBlock, so a null block throws there, while any
 * failure inside CreateUpdate is swallowed and leaves that ridge without an update.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.ElementUtils.StorageClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class TopCrippleRidgeUpdater
    {
        private readonly TopCrippleRidgeUpdaterCustom _ridgeUpdater;
        private WallFramingManager _frameManager;

        public TopCrippleRidgeUpdater(WallFramingManager frameManager, FrameBoxes frameBoxes, PointAndElement bottomIntersectCustom, RidgeBlock ridgeBlock)
        {
            // The studs updater is built for the same connection the custom updater receives, so
            // both work from one ridge block definition.
            _ridgeUpdater = new TopCrippleRidgeUpdaterCustom(new StudsUpdaterCustom(frameManager, frameBoxes, ridgeBlock.Block), frameManager, bottomIntersectCustom, ridgeBlock);
        }

        public void CreateUpdate(Ridge ridge, ProfileNode profileNode)
        {
            try
            {
                _ridgeUpdater.UpdateVertical(ridge);
            }
            catch
            {
                // ignored
            }
        }
    }
}
