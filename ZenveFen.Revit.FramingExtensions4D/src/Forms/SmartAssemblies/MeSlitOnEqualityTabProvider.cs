using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class MeSlitOnEqualityTabProvider : TreeViewTabProviderBase
    {
        public MeSlitOnEqualityTabProvider()
        {
            TAG = "MeSlitOnEquality";
            DisplayName = "Split on Equality";
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }
    }
}
