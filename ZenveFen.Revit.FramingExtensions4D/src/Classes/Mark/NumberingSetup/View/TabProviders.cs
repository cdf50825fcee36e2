/*
 * Defines the three tabs of the numbering setup window; each constructor only sets a TAG and a
 * localized display name, and all other behaviour comes from MouseMoveChangeImageTabBase.
 */
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupConfigurationTab : MouseMoveChangeImageTabBase
    {
        public NumberingSetupConfigurationTab()
        {
            TAG = "NumberingSetupConfigurationTab";
            // This tab takes its caption from the shared Ac.Mui localization, while the frame host
            // and parts tabs use FramingLocalizationUtils.
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionNumberingSetup");
        }
    }

    public class NumberingSetupFrameHostConfigurationTab : MouseMoveChangeImageTabBase
    {
        public NumberingSetupFrameHostConfigurationTab()
        {
            TAG = "NumberingSetupFrameHostConfigurationTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionFrameHostNumberingSetup");
        }
    }

    public class NumberingSetupPartsConfigurationTab : MouseMoveChangeImageTabBase
    {
        public NumberingSetupPartsConfigurationTab()
        {
            TAG = "NumberingSetupPartsConfigurationTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionPartsNumberingSetup");
        }
    }
}
