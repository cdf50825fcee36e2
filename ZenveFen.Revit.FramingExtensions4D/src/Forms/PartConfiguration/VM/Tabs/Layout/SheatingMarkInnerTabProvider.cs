using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    /// <summary>
    /// Sheathing mark tab for the inner sheathing.
    /// </summary>
    public class SheatingMarkInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public SheatingMarkInnerTabProvider()
        {
            TAG = "SheathingMarkTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionInnerSheating", "Inner Sheathing");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheathingLayout\";
            BaseImageName = "Sheathing_LayoutTree_Tab1";
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
