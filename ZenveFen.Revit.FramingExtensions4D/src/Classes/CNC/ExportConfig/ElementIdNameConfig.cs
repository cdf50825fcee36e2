using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// What the exported elements are named by, per kind of layer.
    /// </summary>
    public class ElementIdNameConfig : UiGroupCaption
    {
        public List<ElementIdNameConfigItem> ConfigItems { get; set; } = new List<ElementIdNameConfigItem>();

        /// <summary>One item per kind of layer, each keeping the element's own name (None).</summary>
        public static ElementIdNameConfig InitNew()
        {
            var conf = new ElementIdNameConfig();
            foreach (HostNamingLayerType layerType in Enum.GetValues(typeof(HostNamingLayerType)).Cast<HostNamingLayerType>()
                .Where(t => t != HostNamingLayerType.Invalid).Distinct())
            {
                conf.ConfigItems.Add(new ElementIdNameConfigItem(layerType, ElementIdNameType.None));
            }
            return conf;
        }
    }
}
