using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class HdSlitOnEqualityTabProvider : TreeViewTabProviderBase
    {
        public HdSlitOnEqualityTabProvider()
        {
            TAG = "HdSlitOnEquality";
            DisplayName = "Split on Equality";
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }
    }
}
