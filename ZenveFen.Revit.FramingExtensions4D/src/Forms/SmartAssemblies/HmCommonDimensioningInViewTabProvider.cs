using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class HmCommonDimensioningInViewTabProvider : TreeViewTabProviderBase
    {
        public HmCommonDimensioningInViewTabProvider()
        {
            TAG = "HmCommonDimensioningInView";
            DisplayName = "Common Dimensioning in View";
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }
    }
}
