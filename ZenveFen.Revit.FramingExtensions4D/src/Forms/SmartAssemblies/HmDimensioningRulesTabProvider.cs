using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class HmDimensioningRulesTabProvider : TreeViewTabProviderBase
    {
        public HmDimensioningRulesTabProvider()
        {
            TAG = "HmDimensioningRules";
            DisplayName = "Dimensioning Rules";
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }
    }
}
