/*
 * Sets up the special-layout split settings tab, tagged SplitSettingsTab. It takes a caption from
 * FramingLocalizationUtils and the sheathing layout images under stem Sheathing_LayoutTree_Tab2.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared
{
    public class SplitSettingsTabProvider : MouseMoveChangeImageTabBase
    {
        public SplitSettingsTabProvider()
        {
            TAG = "SplitSettingsTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSpecialLayout", "Special Layout");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheathingLayout\";
            BaseImageName = "Sheathing_LayoutTree_Tab2";
            // Builds the default images, for example Sheathing_LayoutTree_Tab2_2D.png, from the
            // fields set above.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
