/*
 * Collects, for one validation error, the framing hosts it affects and the layer configurations
 * reported for each host, so a report can list them grouped per host. AddFrameHost merges entries
 * that share the same direct host element id.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    internal class PreFrameValidationInfoItem
    {
        public PreFrameValidationError PreFrameValidationError { get; set; }
        public List<ElementType> FrameHostTypes { get; set; }
        public string ConfigurationName { get; set; }
        public List<FramingHostAndFramedLayerConfig> FrameHosts { get; set; } = new List<FramingHostAndFramedLayerConfig>();

        public PreFrameValidationInfoItem(PreFrameValidationError error)
        {
            this.PreFrameValidationError = error;
        }

        public PreFrameValidationInfoItem(PreFrameValidationError error, string configurationName) : this(error)
        {
            ConfigurationName = configurationName;
        }

        /// <summary>
        /// If an entry already exists for the same DirectFrameHost Id, the config is appended to
        /// it, even if that config is already present; otherwise a new entry is started. Any
        /// exception is swallowed and nothing is added.
        /// </summary>
        internal void AddFrameHost(FramingHost frameHost, HostObjectLayerConfigVM layerConfig)
        {
            try
            {
                FramingHostAndFramedLayerConfig framedItem = FrameHosts.Find(x => x.FrameHost.DirectFrameHost.Id == frameHost?.DirectFrameHost?.Id);

                if (framedItem != null)
                    framedItem.AddLayerConfig(layerConfig);
                else
                    FrameHosts.Add(new FramingHostAndFramedLayerConfig(frameHost, layerConfig));
            }
            catch
            {
            }
        }

        /// <summary>
        /// One host with the layer configurations gathered for it; the constructor seeds the list
        /// with the first config.
        /// </summary>
        internal class FramingHostAndFramedLayerConfig
        {
            public FramingHost FrameHost;
            public List<HostObjectLayerConfigVM> LayerConfigs = new List<HostObjectLayerConfigVM>();

            public FramingHostAndFramedLayerConfig(FramingHost frameHost, HostObjectLayerConfigVM layerConfig)
            {
                this.FrameHost = frameHost;
                LayerConfigs.Add(layerConfig);
            }

            public void AddLayerConfig(HostObjectLayerConfigVM layerConfig)
            {
                LayerConfigs.Add(layerConfig);
            }
        }
    }
}
