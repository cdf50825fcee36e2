/*
 * Outcomes of checks made before framing: Valid, the zero value, or one of ten causes such as a
 * missing configuration, wall type or material, or disabled framing.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    public enum PreFrameValidationError
    {
        Valid,
        LayerHasNoConfigurationAssigned,
        ConfigurationNoLongerExists,
        NoLayerTypeInWallType,
        NoWallTypeInConfig,
        ToManyWallSides,
        Invalid,
        PartFramingIsDisabled,
        LayerFramingIsDisabled,
        ConfigurationNameFromParameterIsInvalid,
        LayerHasNoMaterialAssigned
    }
}
