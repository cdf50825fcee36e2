/*
 * Binds a configuration object to a framing window for a given structural material type and
 * configuration type. The static using brings the members of ConfigurationType into scope without
 * qualification.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
    using Autodesk.Revit.DB.Structure;
    using static ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

    public interface IBindCondigurationToFramingWindow
    {
        void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType materialType,
            Config.ConfigurationType ct);
    }
}
