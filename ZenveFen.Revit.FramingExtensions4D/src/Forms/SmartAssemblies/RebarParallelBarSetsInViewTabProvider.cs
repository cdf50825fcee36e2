/*
 * Supplies the Parallel Bar Sets tab and, on RefreshTabImages, picks its inner image from the
 * parallel-bar-set options.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class RebarParallelBarSetsInViewTabProvider : TreeViewTabProviderBase
    {
        public RebarParallelBarSetsInViewTabProvider()
        {
            // The tag is reused as the base of both image names, so changing it renames the files
            // the tab looks for.
            TAG = "DimRebarsParallelSet";
            DisplayName = "Parallel Bar Sets";
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {

                // Appends HVD when distances between rebars are on, then E for host faces; both on
                // gives DimRebarsParallelSetHVDE.png. A failure keeps the previous image.
                string tabInnerImage = TAG;
                if (settings.RebarSettings.ParallelBarSetsInView.DistancesBetweenRebars)
                {
                    tabInnerImage += "HVD";
                }
                if (settings.RebarSettings.ParallelBarSetsInView.IncludeHostElementFaces)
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
    }
}
