/*
 * Supplies the single-bar dimensioning tab and, on RefreshTabImages, picks its inner image from
 * the single-bar options.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class RebarSingleBarInViewTabProvider : TreeViewTabProviderBase
    {
        public RebarSingleBarInViewTabProvider()
        {
            TAG = "RebarSingle";
            DisplayName = "Put Dimensions for Single Bars";
            // The side image name is fixed and does not come from the tag.
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimRebarsSingleSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string tabInnerImage = "DimRebarsSingle";
                if (settings.RebarSettings.SingleBarInView.DistancesBetweenRebars)
                {
                    tabInnerImage += "HVD";
                }
                if (settings.RebarSettings.SingleBarInView.PutDimensionOnStraigthBarOutsideHostFaces)
                {
                    tabInnerImage += "_P";
                }
                if (settings.RebarSettings.SingleBarInView.IncludeHostElementFaces)
                {
                    tabInnerImage += "I";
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
    }
}
