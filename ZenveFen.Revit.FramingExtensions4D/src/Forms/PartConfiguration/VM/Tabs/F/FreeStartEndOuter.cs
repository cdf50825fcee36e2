/*
 * Sets up the tab for start/end-connection outer sheathing. It uses the shared
 * PartConnectionSettingsTab tag and the Start-End-Connection-Outer image folder.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F
{
    public class FreeStartEndOuter : MouseMoveChangeImageTabBase
    {
        public FreeStartEndOuter()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionStartEndConnectionOuterSheathing");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\EndConnection\Start-End-Connection-Outer\";
            BaseImageName = "EndConnectionTree_Tab2";
            // Builds the initial images, such as EndConnectionTree_Tab2_2D.png, from the two
            // fields set just above.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
