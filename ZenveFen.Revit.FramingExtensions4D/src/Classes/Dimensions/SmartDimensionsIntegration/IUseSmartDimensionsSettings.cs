/*
 * Contract for objects that carry a smart-dimensions on/off flag and the chosen configuration as a
 * ConfigurationNameAndGuid, both settable.
 */
using ZenveFen.Repository.Configuration;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration
{
    public interface IUseSmartDimensionsSettings
    {
        bool UseSmartDimensionCofiguration { get; set; }
        ConfigurationNameAndGuid SmartDimensionsConfiguration { get; set; }
    }
}
