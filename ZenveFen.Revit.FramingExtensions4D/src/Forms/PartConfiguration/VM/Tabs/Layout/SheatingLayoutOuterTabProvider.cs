using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    /// <summary>
    /// Sheathing layout tab for the outer sheathing.
    /// </summary>
    public class SheatingLayoutOuterTabProvider : MouseMoveChangeImageTabBase
    {
        public SheatingLayoutOuterTabProvider()
        {
            TAG = "SheathingLayoutTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionOuterSheating", "Outer Sheathing");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\SheathingLayout\";
            BaseImageName = "Sheathing_LayoutTree_Tab2";
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
