/*
 * Controls a window that holds several configurations. It names the default configuration and
 * refreshes its controls for a configuration type and an optional material type, which defaults to
 * Undefined.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    using Autodesk.Revit.DB.Structure;

    public interface IMultiConfigController
    {
        string DefaultConfig { get; set; }

        void RefreshControls(ConfigurationType ct, StructuralMaterialType mt = StructuralMaterialType.Undefined);

        void SetConfigurationControls();
    }
}
