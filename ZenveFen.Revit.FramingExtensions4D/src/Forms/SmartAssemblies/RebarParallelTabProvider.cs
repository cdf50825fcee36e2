/*
 * Supplies the Parallel to View Plane tab. RefreshTabImages names its inner image from both the
 * parallel and the perpendicular options, so this tab also reflects the perpendicular settings.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class RebarParallelTabProvider : TreeViewTabProviderBase
    {
        public RebarParallelTabProvider()
        {
            // With this tag the side image is DimRebarsSide.png and the inner base is DimRebars.
            // These are the same names the Common Dimensioning In View and perpendicular tabs use.
            TAG = "DimRebars";
            DisplayName = "Parallel to View Plane";
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" +
                TAG + "Side.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {

                // The name is the parallel segment, an underscore, then the perpendicular segment.
                // For example, parallel distances only with perpendicular both on gives
                // DimRebarsHVD_HVDE.png.
                string tabInnerImage = TAG;
                if (settings.RebarSettings.ParallelToViewPlane.DistancesBetweenRebars)
                {
                    tabInnerImage += "HVD";
                }
                if (settings.RebarSettings.ParallelToViewPlane.IncludeHostElementFaces)
                {
                    tabInnerImage += "E";
                }
                tabInnerImage += "_";
                if (settings.RebarSettings.PerpendicularToViewPlane.DistancesBetweenRebars)
                {
                    tabInnerImage += "HVD";
                }
                if (settings.RebarSettings.PerpendicularToViewPlane.IncludeHostElementFaces)
                {
                    tabInnerImage += "E";
                }
                tabInnerImage += ".png";

                TabInnerImage =
                    "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component/Forms/Resources/Images/SM/Tabs/" +
                    tabInnerImage;
            }
            catch
            {
            }
        }
    }
}
