/*
 * Registers the Smart Dimensioning tab of the smart assemblies tree window, with its tag and side
 * image.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class SmartDimensioningTabProvider : TreeViewTabProviderBase
    {
        public SmartDimensioningTabProvider()
        {
            TAG = "SmartDimensioning";
            DisplayName = "Smart Dimensioning";
            // With this TAG, the image is SmartDimensioningSide.png in the TabSide folder.
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }
    }
}
