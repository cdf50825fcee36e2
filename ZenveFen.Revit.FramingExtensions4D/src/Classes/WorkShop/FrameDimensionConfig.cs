using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The dimensions that a frame view (of a kind of view and a kind of layer) gets: a setting for
    /// the horizontal and for the vertical dimensions, and the graphics of the view.
    /// </summary>
    public class FrameDimensionConfig
    {
        public FrameDimensionConfig()
        {
        }

        public FrameDimensionConfig(RevitAssemblyViewType viewType)
        {
            ViewType = viewType;
            FrameDimensionsConfigItems = new List<FrameDimensionConfigItem>
            {
                new FrameDimensionConfigItem(FrameDimensionType.Horizontal, FrameDimensionPositionType.Bottom),
                new FrameDimensionConfigItem(FrameDimensionType.Vertical, FrameDimensionPositionType.Left),
            };
        }

        public RevitAssemblyViewType ViewType { get; set; }

        public FrameLayerType LayerType { get; set; } = FrameLayerType.Frame;

        public List<FrameDimensionConfigItem> FrameDimensionsConfigItems { get; set; } = new List<FrameDimensionConfigItem>();

        public GraphicsConfig ViewGraphicsConfig { get; set; } = new GraphicsConfig();

        /// <summary>Whether the window shows the configuration without letting it be changed; not kept.</summary>
        [XmlIgnore]
        public bool ReadOnly { get; set; }

        /// <summary>The picture that the window shows for the configuration; not kept.</summary>
        [XmlIgnore]
        public string IMAGE { get; set; } = "";

        /// <summary>The setting of the direction given; null when the configuration has none.</summary>
        public FrameDimensionConfigItem GetDimensionParameters(FrameDimensionType dimensionType) =>
            FrameDimensionsConfigItems?.Find(x => x.FrameDimensioningType == dimensionType);

        /// <summary>After the configuration is read: the kind of view and layer it is for, and its dimension types looked up in the document.</summary>
        public void InitAferDeserialized(Document doc, RevitAssemblyViewType viewType, FrameLayerType layerType)
        {
            ViewType = viewType;
            LayerType = layerType;
            if (doc != null) FrameDimensionsConfigItems?.ForEach(x => x.UpdateTypeInfo(doc));
        }

        /// <summary>Before the configuration is kept: the unique ids and names of its dimension types, from the document.</summary>
        public void Persist(Document doc)
        {
            if (doc != null) FrameDimensionsConfigItems?.ForEach(x => x.UpdateTypeInfo(doc));
        }
    }
}
