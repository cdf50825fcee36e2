/*
 * Tab descriptor for the configuration group page: tag, a pack URI image from this assembly's
 * resources, and a localized caption.
 */
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup
{
    public class ConfigurationGroupTab : MouseMoveChangeImageTabBase
    {
        public ConfigurationGroupTab()
        {
            TAG = "ConfigurationGroupTab";
            TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\ConfigurationGroup.png";
            DisplayName = Localization.GetString("globalCaptionConfigurationGroup");
        }
    }
}
