/*
 * Supplies the Perpendicular to View Plane tab. The constructor fixes the tag, caption and side
 * image, and RefreshTabImages sets the inner image from both the parallel and the perpendicular
 * options.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class RebarPerpendicularTabProvider : TreeViewTabProviderBase
    {
        public RebarPerpendicularTabProvider()
        {
            // The tag is not used in any image name here: the side image is DimRebarsSide.png and
            // the inner base is the literal DimRebars.
            TAG = "RebarPerpendicular";
            DisplayName = "Perpendicular to View Plane";
            TabOutterImage =
                "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimRebarsSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            // Either catch swallows a failure and leaves TabInnerImage as it was.
            try
            {
                try
                {

                    // Uses the same scheme as the parallel tab, so both tabs show the same file
                    // for the same settings. For example, all four options on gives
                    // DimRebarsHVDE_HVDE.png.
                    string tabInnerImage = "DimRebars";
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
