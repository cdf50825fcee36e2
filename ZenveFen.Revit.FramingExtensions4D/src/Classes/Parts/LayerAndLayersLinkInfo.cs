namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts
{
    using ZenveFen.CompoundStructureExtensions.Classes;
    using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

    /// <summary>
    /// Class LayerAndLayersLinkInfo.
    /// </summary>
    public class LayerAndLayersLinkInfo
    {
        /// <summary>
        /// The layer
        /// </summary>
        public CompoundStructureLayerInfo Layer;
        /// <summary>
        /// The layer with link information
        /// </summary>
        public HostObjectLayerConfigVM LayerWithLinkInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayerAndLayersLinkInfo"/> class.
        /// </summary>
        public LayerAndLayersLinkInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayerAndLayersLinkInfo"/> class.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="layerWithLinkInfo">The layer with link information.</param>
        public LayerAndLayersLinkInfo(CompoundStructureLayerInfo layer, HostObjectLayerConfigVM layerWithLinkInfo)
        {
            // Both values are stored as given; null is not rejected here.
            Layer = layer;
            LayerWithLinkInfo = layerWithLinkInfo;
        }
    }
}
