/*
 * Adds nothing to StudsSplitsPlateInfo and only gives that data its own type.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    public class TJoinGapSplitInfo : StudsSplitsPlateInfo
    {
        public TJoinGapSplitInfo() : base()
        {
            
        }
    }
}
