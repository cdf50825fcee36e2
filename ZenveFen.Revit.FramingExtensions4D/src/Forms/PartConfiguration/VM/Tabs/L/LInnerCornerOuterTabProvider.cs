/*
 * Sets up the tab for outer sheathing at an inner L corner. It uses the shared
 * PartConnectionSettingsTab tag and the Inner-Corner-Outer-Sheating image folder.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LInnerCornerOuterTabProvider : MouseMoveChangeImageTabBase
    {
        public LInnerCornerOuterTabProvider()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionInnerOuterSheating");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\L\Inner-Corner-Outer-Sheating\";
            BaseImageName = "LConnectionTree_Tab4";
            // Builds the initial images from LConnectionTree_Tab4 in that folder, so it must
            // follow both assignments.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
