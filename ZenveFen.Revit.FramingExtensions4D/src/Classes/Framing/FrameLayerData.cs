using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Settings of one wall layer for framing: the host, layer info, chosen configuration,
    /// validation result and layer links.
    /// </summary>
    public class FrameLayerData
    {
        public FramingHost FrameHost { get; set; }
        public CompoundStructureLayerInfo Layer { get; set; }
        public FrameConfigurationInfo LayerFramingConfig { get; set; }
        public FrameLayerType[] FrameLayerTypes;
        public string ConfigurationNameFromParameter;

        public PreFrameValidationError ValidationResult { get; set; }

        public HostObjectLayerConfigVM LayerLinkInfo { get; set; }

        /// <summary>
        /// Информация об одном слое стены, для которого доступен выбор между слоями стоечного каркаса и связей в окнах
        /// </summary>
        /// <param name="frameHost">Информация обо всех слоях стены с учетом переопределения для стены</param>
        /// <param name="layer">Информация об этом слое</param>
        /// <param name="layerFramingConfig">Конфигурация каркаса для этого слоя</param>
        /// <param name="layerLinkConfig">Перекрестные связи между слоями при работе с окнами и дверями</param>
        /// <param name="frameLayerTypes">Слои и элементы доступные для расстановки в этом слое</param>
        public FrameLayerData(FramingHost frameHost,
                              CompoundStructureLayerInfo layer,
                              FrameConfigurationInfo layerFramingConfig,
                              PreFrameValidationError validationResult,
                              HostObjectLayerConfigVM layerLinkConfig,
                              FrameLayerType[] frameLayerTypes,
                              string configurationNameFromParameter = "")
        {
            // An empty string means no configuration name was read from a parameter.
            ConfigurationNameFromParameter = configurationNameFromParameter;
            FrameLayerTypes = frameLayerTypes;
            FrameHost = frameHost;
            Layer = layer;
            LayerFramingConfig = layerFramingConfig;
            ValidationResult = validationResult;
            LayerLinkInfo = layerLinkConfig;
        }

        public string GetFrameLayerTypesString()
        {
            // Returns null when FrameLayerTypes is null; an empty array makes Aggregate throw
            // InvalidOperationException.
            return FrameLayerTypes?.Select(x => x.GetDescription())
                                    .Aggregate((x, y) => x + ", " + y);
        }
    }
}
