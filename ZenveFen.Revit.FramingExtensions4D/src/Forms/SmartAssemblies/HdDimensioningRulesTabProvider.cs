using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class HdDimensioningRulesTabProvider : TreeViewTabProviderBase
    {
        public HdDimensioningRulesTabProvider()
        {
            TAG = "HdDimensioningRules";
            DisplayName = "Dimensioning Rules";
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }
    }
}
