/*
 * Sets up the tab for free-end connection sheathing. Its caption comes from
 * FramingLocalizationUtils, called with the resource key and English text, rather than from
 * Localization.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class FreeEndStartTabProvider : MouseMoveChangeImageTabBase
    {
        public FreeEndStartTabProvider()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName =
                FramingLocalizationUtils.GetString("globalCaptionFreeEndConnectionSheathing",
                    "Free End Connection Sheathing");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\EndConnection\Free-End-Outer-Inner\";
            BaseImageName = "EndConnectionTree_Tab3";
            // Builds the default 2D and 3D paths from the Free-End-Outer-Inner folder and
            // EndConnectionTree_Tab3.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
