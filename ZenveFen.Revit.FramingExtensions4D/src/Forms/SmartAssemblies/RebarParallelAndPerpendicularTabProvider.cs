/*
 * Supplies the Common Dimensioning In View tab. The constructor fixes the tag, caption and side
 * image, and RefreshTabImages rebuilds the inner image from the parallel and perpendicular rebar
 * options.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class RebarParallelAndPerpendicularTabProvider : TreeViewTabProviderBase
    {
        public RebarParallelAndPerpendicularTabProvider()
        {
            TAG = "RebarParallelAndPerpendicular";
            DisplayName = "Common Dimensioning In View";

            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimRebarsSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                // The name is the parallel segment, then an underscore, then the perpendicular
                // segment. Each segment is HVD for distances between rebars followed by E for host
                // faces. For example, parallel both on and perpendicular faces only gives
                // DimRebarsHVDE_E.png; all off gives DimRebars_.png.
                string tabInnerImage = "DimRebars";
                if (settings.RebarSettings.ParallelToViewPlane.DistancesBetweenRebars)
                {
                    tabInnerImage += "HVD";
                }
                if (settings.RebarSettings.ParallelToViewPlane.IncludeHostElementFaces)
                {
                    tabInnerImage += "E";
                }
                // The separator keeps the two segments apart, so HVD_ and _HVD name different
                // files.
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
