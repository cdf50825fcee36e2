/*
 * Sets up the tab for inner sheathing at an outer L corner. It uses the shared
 * PartConnectionSettingsTab tag and the Outer-Corner-Inner-Sheating image folder.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LOutterCornerInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public LOutterCornerInnerTabProvider()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionOuterInnerSheating");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\L\Outer-Corner-Inner-Sheating\";
            BaseImageName = "LConnectionTree_Tab1";
            // Builds the initial images from LConnectionTree_Tab1 in that folder, so it must
            // follow both assignments.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
