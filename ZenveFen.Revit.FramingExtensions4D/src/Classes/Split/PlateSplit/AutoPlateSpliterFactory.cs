/*
 * Picks the plate splitter for a wall frame from its tool settings:
 * MinimalLengthOfLastPlateSplitter when UseSpecialRuleForSplitPlates is on, which keeps the last
 * piece of each plate above a minimum length, and AutoPlateSplitter otherwise. Each Create call
 * returns a new splitter.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    public class AutoPlateSpliterFactory
    {
        private readonly WallFramingManager _frameManager;
        public AutoPlateSpliterFactory(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public IAutoPlateSplitter Create()
        {
            if(_frameManager.Frame.CommonWallFrameInfo.ToolsSettings.UseSpecialRuleForSplitPlates)
            {
                return new MinimalLengthOfLastPlateSplitter(_frameManager);
            }
            return new AutoPlateSplitter(_frameManager);
        }
    }
}
