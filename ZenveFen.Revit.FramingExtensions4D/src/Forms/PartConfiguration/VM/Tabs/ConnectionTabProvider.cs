/*
 * Sets up the tab for T-connection inner sheathing. It uses the shared PartConnectionSettingsTab
 * tag, a localized caption and the T image folder.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class ConnectionTabProvider : MouseMoveChangeImageTabBase
    {
        public ConnectionTabProvider()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionTConnectionInnerSheating");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\T\";
            BaseImageName = "TConnectionTree_Tab1";
            // Must come after both image fields are set. It builds the default paths, for example
            // TConnectionTree_Tab1_2D.png in that folder before any host-type folder substitution.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
