/*
 * Registers the Openings tab of the smart assemblies tree window, with its tag, title and side
 * image.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class OpeningsTabProvider : TreeViewTabProviderBase
    {
        public OpeningsTabProvider()
        {
            TAG = "Openings";
            DisplayName = "Openings";
            // The image name is built from TAG, which here gives OpeningsSide.png in the TabSide
            // folder.
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }
    }
}
