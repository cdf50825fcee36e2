/*
 * Sets up the tab for start/end-connection inner sheathing. It uses the shared
 * PartConnectionSettingsTab tag and the Start-End-Connection-Inner image folder.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F
{
    public class FreeStartEndInner : MouseMoveChangeImageTabBase
    {
        public FreeStartEndInner()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionStartEndConnectionInnerSheathing");
            BaseImagePath =
                @"pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\EndConnection\Start-End-Connection-Inner\";
            BaseImageName = "EndConnectionTree_Tab1";
            // Builds the initial images, such as EndConnectionTree_Tab1_3D.png, from the two
            // fields set just above.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
