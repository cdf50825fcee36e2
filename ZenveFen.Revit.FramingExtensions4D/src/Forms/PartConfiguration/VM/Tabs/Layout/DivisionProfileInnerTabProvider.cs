/*
 * Sets up the inner-sheathing tab for division profiles, tagged DivisionProfileTab. It takes a
 * caption from FramingLocalizationUtils and the sheathing layout image folder.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class DivisionProfileInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public DivisionProfileInnerTabProvider()
        {
            TAG = "DivisionProfileTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionInnerSheating", "Inner Sheathing");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheathingLayout\";
            BaseImageName = "Sheathing_LayoutTree_Tab1";
            // Builds the default images from Sheathing_LayoutTree_Tab1, the same stem the inner
            // additional-opening tab uses.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
