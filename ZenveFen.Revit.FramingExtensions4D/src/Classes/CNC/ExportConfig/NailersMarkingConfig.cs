/*
 * Holds the nailer marking entries of an export configuration. InitNew supplies the defaults: one
 * enabled entry each for vertical and horizontal nailers, both with control code 1121 and tilt
 * angle 0.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class NailersMarkingConfig : UiGroupCaption
    {

        private List<NailersMarkingConfigItem> _configItems = new List<NailersMarkingConfigItem>();

        public List<NailersMarkingConfigItem> ConfigItems { get => _configItems; set => _configItems = value; }

        public static NailersMarkingConfig InitNew()
        {
            var conf = new NailersMarkingConfig();
            conf.ConfigItems.Add(new NailersMarkingConfigItem(MarkingLayerType.VerticalNailers_Nr1, true, 1121, 0));
            conf.ConfigItems.Add(new NailersMarkingConfigItem(MarkingLayerType.HorizontalNailers_Nr2, true, 1121, 0));
            return conf;
        }
    }
}
