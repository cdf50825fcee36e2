using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// Places the studs of a simple (not stepped) ridge: the members of the ridge block laid on the
    /// ridge's line as studs are.
    /// </summary>
    public class NonSteepedRidgeUpdater
    {
        private readonly StudCustomUpdater _ridgeUpdater;

        public NonSteepedRidgeUpdater(WallFramingManager frameManager, FrameBoxes frameBoxes, RidgeBlock ridgeBlock)
        {
            _ridgeUpdater = new StudCustomUpdater(new StudsUpdaterCustom(frameManager, frameBoxes, ridgeBlock.Block), frameManager, ridgeBlock.Block);
        }

        /// <summary>
        /// profileNode is not used. Errors from the vertical update are swallowed so that one ridge
        /// cannot stop the rest of the framing.
        /// </summary>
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
