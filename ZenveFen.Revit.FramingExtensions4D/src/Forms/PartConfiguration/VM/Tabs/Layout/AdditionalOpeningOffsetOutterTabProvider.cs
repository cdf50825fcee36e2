/*
 * Sets up the outer-sheathing tab for additional opening offsets, tagged
 * AdditionalOpeningOffsetTab. It takes a caption from FramingLocalizationUtils and the sheathing
 * layout image folder.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class AdditionalOpeningOffsetOutterTabProvider : MouseMoveChangeImageTabBase
    {
        public AdditionalOpeningOffsetOutterTabProvider()
        {
            TAG = "AdditionalOpeningOffsetTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionOuterSheating", "Outer Sheathing");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheathingLayout\";
            // SplitSettingsTabProvider uses this same stem and folder, so both tabs show the same
            // preview images.
            BaseImageName = "Sheathing_LayoutTree_Tab2";
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
