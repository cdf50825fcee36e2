/*
 * Registers the tab titled "Split on Equality" in the smart assemblies tree window, with its tag
 * and side image.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class RebarSplitOnEqualityTabProvider : TreeViewTabProviderBase
    {
        public RebarSplitOnEqualityTabProvider()
        {
            TAG = "RebarSplitOnEquality";
            DisplayName = "Split on Equality";
            // The image file follows the tag, so it is RebarSplitOnEqualitySide.png, and a renamed
            // TAG needs an image of the matching name.
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }
    }
}
