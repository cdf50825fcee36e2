/*
 * Sets up the tab for outer sheathing at an outer L corner. It uses the shared
 * PartConnectionSettingsTab tag and the Outer-Corner-Outer-Sheating image folder.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LOuterCornerOuterTabProvider : MouseMoveChangeImageTabBase
    {
        public LOuterCornerOuterTabProvider()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionOuterOutterSheating");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\L\Outer-Corner-Outer-Sheating\";
            BaseImageName = "LConnectionTree_Tab3";
            // Builds the initial images from LConnectionTree_Tab3 in that folder, so it must
            // follow both assignments.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
