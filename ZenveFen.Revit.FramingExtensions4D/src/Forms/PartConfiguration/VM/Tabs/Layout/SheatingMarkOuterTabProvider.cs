using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    /// <summary>
    /// Sheathing mark tab for the outer sheathing.
    /// </summary>
    public class SheatingMarkOuterTabProvider : MouseMoveChangeImageTabBase
    {
        public SheatingMarkOuterTabProvider()
        {
            TAG = "SheathingMarkTab";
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
