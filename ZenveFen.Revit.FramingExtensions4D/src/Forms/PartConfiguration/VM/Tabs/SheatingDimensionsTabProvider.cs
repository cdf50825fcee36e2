/*
 * Sets up the sheathing dimensions tab. Its tag equals its image stem, and it takes a localized
 * caption and the SheatingDimensions image folder.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class SheatingDimensionsTabProvider : MouseMoveChangeImageTabBase
    {
        public SheatingDimensionsTabProvider()
        {
            TAG = "SheathingDimensionsTree_Tab1";
            DisplayName = Localization.GetString("globalCaptionSheatingDimensions");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheatingDimensions\";
            BaseImageName = "SheathingDimensionsTree_Tab1";
            // Builds the initial 2D and 3D paths from SheathingDimensionsTree_Tab1 in that folder.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
