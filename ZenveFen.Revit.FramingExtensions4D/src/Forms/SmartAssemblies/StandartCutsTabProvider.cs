/*
 * Registers the tab shown as "Standard Cuts", whose tag keeps the spelling StandartCuts.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class StandartCutsTabProvider : TreeViewTabProviderBase
    {
        public StandartCutsTabProvider()
        {
            TAG = "StandartCuts";
            DisplayName = "Standard Cuts";
            // The image path takes the tag, giving StandartCutsSide.png, so the file name follows
            // that spelling.
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }
    }
}
