/*
 * Sets up the tab for free-end end-connection sheathing. It uses the shared
 * PartConnectionSettingsTab tag and the Free-End-End image folder.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F
{
    public class FreeEndEndTabProvider : MouseMoveChangeImageTabBase
    {
        public FreeEndEndTabProvider()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionFreeEndEndConnectionSheathing");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\EndConnection\Free-End-End-Outer-Inner\";
            BaseImageName = "EndConnectionTree_Tab4";
            // Builds the default 2D and 3D paths from the folder and EndConnectionTree_Tab4, so it
            // has to follow their assignment.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
