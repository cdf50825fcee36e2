/*
 * Sets up the tab for inner sheathing at an inner L corner. It uses the shared
 * PartConnectionSettingsTab tag and the Inner-Corner-Inner-Sheating image folder.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LInnerCornerInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public LInnerCornerInnerTabProvider()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionInnerInnerSheating");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\L\Inner-Corner-Inner-Sheating\";
            BaseImageName = "LConnectionTree_Tab2";
            // Builds the initial images from LConnectionTree_Tab2 in that folder, so it must
            // follow both assignments.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
