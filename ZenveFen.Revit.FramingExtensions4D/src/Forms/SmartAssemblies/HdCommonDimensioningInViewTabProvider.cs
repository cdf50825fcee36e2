using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class HdCommonDimensioningInViewTabProvider : TreeViewTabProviderBase
    {
        public HdCommonDimensioningInViewTabProvider()
        {
            TAG = "HdCommonDimensioningInView";
            DisplayName = "Common Dimensioning in View";
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }
    }
}
