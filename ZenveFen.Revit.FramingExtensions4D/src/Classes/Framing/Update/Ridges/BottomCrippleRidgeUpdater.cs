/*
 * Lays a ridge block's members as bottom cripples. The constructor builds a stud updater for the
 * block's members and wraps it in a bottom cripple updater, which also takes the manager, the top
 * intersection and the ridge block. CreateUpdate passes each ridge to that one wrapped updater.
 */
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>The bottom counterpart of TopCrippleRidgeUpdater: ridge studs placed as bottom cripples.</summary>
    public class BottomCrippleRidgeUpdater
    {
        /// <summary>
        /// Built once in the constructor and reused by every CreateUpdate call.
        /// </summary>
        private readonly BottomCrippleRidgeUpdaterCustom _ridgeUpdater;

        public BottomCrippleRidgeUpdater(WallFramingManager frameManager, FrameBoxes frameBoxes, PointAndElement topIntersectCustom, RidgeBlock ridgeBlock)
        {
            _ridgeUpdater = new BottomCrippleRidgeUpdaterCustom(new StudsUpdaterCustom(frameManager, frameBoxes, ridgeBlock.Block), frameManager, topIntersectCustom, ridgeBlock);
        }

        public void CreateUpdate(Ridge ridge, ProfileNode profileNode)
        {
            try
            {
                // Exceptions raised here go no further than this method.
                _ridgeUpdater.UpdateVertical(ridge);
            }
            catch
            {
                // ignored
            }
        }
    }
}
