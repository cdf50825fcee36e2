/*
 * Supplies the settings-tree tab for rebar dimensioning rules. The constructor fixes the tag, the
 * caption and the side image. RefreshTabImages has to be called after the settings change, so that
 * the inner image matches the current positioning rule and max-distance option.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class RebarDimRulesTabProvider : TreeViewTabProviderBase
    {
        public RebarDimRulesTabProvider()
        {
            // The tag also builds the side image name, DimRebarsRulesSide.png, and is the base of
            // the inner image name.
            TAG = "DimRebarsRules";
            DisplayName = "Dimensioning Rules";
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            // Any failure, such as a null settings object, is swallowed by either catch and leaves
            // the previous inner image in place.
            try
            {
                try
                {

                    // The name is the tag plus a rule suffix plus an optional E. For example,
                    // TopLeftRule with UseMaxDistance gives DimRebarsRulesTLE.png. A rule other
                    // than these three adds no suffix, so the name becomes DimRebarsRules.png or
                    // DimRebarsRulesE.png.
                    string tabInnerImage = TAG;
                    if (settings.RebarSettings.CommonDimensioningInView.PositioningRule == RebarDimensionPositioningRules.BottomRight)
                    {
                        tabInnerImage += "BR";
                    }
                    if (settings.RebarSettings.CommonDimensioningInView.PositioningRule == RebarDimensionPositioningRules.NearestVolume)
                    {
                        tabInnerImage += "NL";
                    }
                    if (settings.RebarSettings.CommonDimensioningInView.PositioningRule == RebarDimensionPositioningRules.TopLeftRule)
                    {
                        tabInnerImage += "TL";
                    }
                    if (settings.RebarSettings.CommonDimensioningInView.UseMaxDistance)
                    {
                        tabInnerImage += "E";
                    }
                    tabInnerImage += ".png";


                    TabInnerImage =
                        "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\" +
                        tabInnerImage;
                }
                catch
                {
                }
            }
            catch
            {

            }
        }
    }
}
