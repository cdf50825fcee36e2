/*
 * Maps each PreFrameValidationError to user-facing text: whether the user may pick a framing
 * configuration, a localized report message, and a localized resolution caption. The messages come
 * from localization keys. Some are used as format templates and filled with the configuration
 * name, the framing types or the layer index passed in.
 */
using System.Text;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    public static class PreFrameValidationErrorExtensions
    {
        /// <summary>
        /// True only for a missing or no-longer-existing configuration. Every other value,
        /// including Valid and ConfigurationNameFromParameterIsInvalid, gives false.
        /// </summary>
        public static bool IsPickFrameConfigurationAllowed(this PreFrameValidationError validationType)
        {
            return validationType == PreFrameValidationError.LayerHasNoConfigurationAssigned || validationType == PreFrameValidationError.ConfigurationNoLongerExists;
        }

        public static string GetReportValidationString(this PreFrameValidationError validationType,
            HostObjectLayerConfigVM layerLinkInfo, string framingTypes, string configurationNameFromParameter)
        {
            switch (validationType)
            {
                case PreFrameValidationError.LayerHasNoConfigurationAssigned:
                    return FramingLocalizationUtils.GetString("globalMessageLayerHasNoConfigurationAssigned", "");

                case PreFrameValidationError.ConfigurationNoLongerExists:
                    // A null layerLinkInfo passes a null name, which string.Format renders as
                    // empty text.
                    return string.Format(FramingLocalizationUtils.GetString("globalMessageConfigurationNoLongerExists", ""), layerLinkInfo?.ConfigurationName);

                case PreFrameValidationError.NoLayerTypeInWallType:
                    return string.Format(FramingLocalizationUtils.GetString("globalMessageNoLayerTypeInWallType", ""), framingTypes);

                case PreFrameValidationError.PartFramingIsDisabled:
                    return FramingLocalizationUtils.GetString("globalMessagePartFramingIsDisabled", "");

                case PreFrameValidationError.LayerFramingIsDisabled:
                    return FramingLocalizationUtils.GetString("globalMessageLayerFramingIsDisabled", "");

                case PreFrameValidationError.ConfigurationNameFromParameterIsInvalid:
                    return string.Format(FramingLocalizationUtils.GetString("globalMessageConfigurationNameFromPatrameterIsInvalid", ""), configurationNameFromParameter);

                case PreFrameValidationError.LayerHasNoMaterialAssigned:
                    // Defaults to 1 when no temporary layer info is available, so the message
                    // still shows an index.
                    string layerIndex = "1";
                    if (layerLinkInfo?.TmpLayerInfo != null)
                    {
                        layerIndex = layerLinkInfo.TmpLayerInfo.LayerIndexByLayer.ToString();
                    }

                    return string.Format(FramingLocalizationUtils.GetString("globalMessageLayerHasNoMaterialAssigned", ""), layerIndex);

                case PreFrameValidationError.Valid:
                // Valid and any value without its own case produce an empty string, meaning no
                // message.
                default:
                    return string.Empty;
            }
        }

        public static string GetResolutionString(this PreFrameValidationError validationType)
        {
            // Errors about the configuration lead to a prompt to choose one. Errors about the host
            // type, disabled framing or a missing material lead to skipping the frame. Any other
            // value gets no caption.
            switch (validationType)
            {
                case PreFrameValidationError.LayerHasNoConfigurationAssigned:
                case PreFrameValidationError.ConfigurationNoLongerExists:
                case PreFrameValidationError.ConfigurationNameFromParameterIsInvalid:
                    return FramingLocalizationUtils.GetString("globalCaptionWillPromptToSelectConfigurationResolution", "");

                case PreFrameValidationError.NoLayerTypeInWallType:
                case PreFrameValidationError.PartFramingIsDisabled:
                case PreFrameValidationError.LayerFramingIsDisabled:
                case PreFrameValidationError.LayerHasNoMaterialAssigned:
                    return FramingLocalizationUtils.GetString("globalCaptionSkipFrame", "");

                default:
                    return string.Empty;
            }
        }
    }
}
