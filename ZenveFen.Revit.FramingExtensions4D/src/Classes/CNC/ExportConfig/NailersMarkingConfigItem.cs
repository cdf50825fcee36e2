/*
 * Describes one nailer marking operation: which layer type it marks, whether it runs, its control
 * code and its tilt angle. The caption and position strings are derived from LayerType through
 * MarkingLayerTypeUtils and marked XmlIgnore, so only the four stored values are serialized.
 */
using System.Windows.Controls;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class NailersMarkingConfigItem
    {
        private MarkingLayerType _layerTypeType;
        public MarkingLayerType LayerType { get => _layerTypeType; set => _layerTypeType = value; }
        public bool Perform { get; set; }
        public int ControlCode { get; set; }
        public double TiltAngle { get; set; }

        [XmlIgnore]
        public string MarkingLayerTypeCaption
        {
            get => MarkingLayerTypeUtils.GetCaption(LayerType);
        }

        [XmlIgnore]
        public string MarkingLayerTypePosition
        {
            get => MarkingLayerTypeUtils.GetPossition(LayerType);
        }

        /// <summary>
        /// This public parameterless constructor lets XmlSerializer create instances when reading
        /// saved configurations.
        /// </summary>
        public NailersMarkingConfigItem()
        {
        }
        public NailersMarkingConfigItem(MarkingLayerType nailingOffsetType, bool perform, int controlCode, double tiltAngle)
        {
            _layerTypeType = nailingOffsetType;
            Perform = perform;
            ControlCode = controlCode;
            TiltAngle = tiltAngle;
        }

    }
}
