using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    /// <summary>
    /// Division profile tab for the outer sheathing; it uses the images of the outer layout tab.
    /// </summary>
    public class DivisionProfileOuterTabProvider : MouseMoveChangeImageTabBase
    {
        public DivisionProfileOuterTabProvider()
        {
            TAG = "DivisionProfileTab";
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
