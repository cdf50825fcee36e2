using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// The layer of a host that a frame frames, and the key under which the host keeps the parts
    /// of that frame (the frames of several layers stand side by side in one map).
    /// </summary>
    public class HostObjectLayerForConfig
    {
        public HostObjectLayerForConfig()
        {
        }

        public HostObjectLayerForConfig(Document doc, CompoundStructureLayerInfo layer)
        {
            MainLayer = layer;
            LayerKey = "_" + Guid.NewGuid().ToString("N");
        }

        /// <summary>The layer of the host type.</summary>
        public CompoundStructureLayerInfo MainLayer { get; set; }

        /// <summary>The key that the names of this layer's frame parts end with.</summary>
        public string LayerKey { get; set; } = "";

        [XmlIgnore]
        public NamesInDictionary DicNames => new NamesInDictionary(LayerKey);

        /// <summary>Whether the layer framed lies outside the core; false without a layer.</summary>
        public bool IsExteriorFromCore => MainLayer?.IsExteriorFromCore ?? false;

        /// <summary>The width of the layer framed; 0 without a layer.</summary>
        public double GetCurrentLayerWidth()
        {
            if (MainLayer?.Layer != null)
            {
                return MainLayer.Layer.Width;
            }
            return MainLayer?.WallThickness ?? 0;
        }
    }
}
