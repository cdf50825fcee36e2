/*
 * Holds the siding trimming entries of an export configuration and looks them up by trimming type.
 * InitNew creates six enabled PSG entries with angle 0.0. The three opening-edge types use control
 * code 121 and the three panel-end types use 211.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{

    public class SidingTrimmingConfig : UiGroupCaption
    {
        /// <summary>
        /// Starts as an empty, non-null list, which the setter can replace.
        /// </summary>
        private List<SidingTrimmingConfigItem> _configItems = new List<SidingTrimmingConfigItem>();

        public List<SidingTrimmingConfigItem> ConfigItems { get => _configItems; set => _configItems = value; }

        public static SidingTrimmingConfig InitNew()
        {
            var conf = new SidingTrimmingConfig();
            conf.ConfigItems.Add(new SidingTrimmingConfigItem(SidingTrimmingType.OpeningTopEdge_Nr1, true, 121, TrimmingOperationType.PSG,0.0));
            conf.ConfigItems.Add(new SidingTrimmingConfigItem(SidingTrimmingType.OpeningSideEdges_Nr2, true, 121, TrimmingOperationType.PSG, 0.0));
            conf.ConfigItems.Add(new SidingTrimmingConfigItem(SidingTrimmingType.OpeningBottomEdge_Nr3, true, 121, TrimmingOperationType.PSG, 0.0));  
            conf.ConfigItems.Add(new SidingTrimmingConfigItem(SidingTrimmingType.VerticalPanelTopEnd_Nr4, true, 211, TrimmingOperationType.PSG, 0.0));
            conf.ConfigItems.Add(new SidingTrimmingConfigItem(SidingTrimmingType.VerticalPanelBottomEnd_Nr5, true, 211, TrimmingOperationType.PSG, 0.0));
            conf.ConfigItems.Add(new SidingTrimmingConfigItem(SidingTrimmingType.HorizontalPanelEnds, true, 211, TrimmingOperationType.PSG, 0.0));
            return conf;
        }

        /// <summary>
        /// List.Find returns the first entry of this type, or null when the list holds none, so
        /// callers must check the result.
        /// </summary>
        public SidingTrimmingConfigItem GetConfig(SidingTrimmingType configType)
        {
            return ConfigItems.Find( x=> x.TrimmingType == configType );
        }
    }
}
