using System;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// Whether two layers are the same layer of a host type: the same place in the type (index),
    /// function, width and material. A layer read back without its type layer is matched by where
    /// it lies in the host.
    /// </summary>
    public static class LayerComparer
    {
        private const double Tolerance = 1e-6;

        public static bool IsEqual(Document doc, CompoundStructureLayerInfo layer, CompoundStructureLayerInfo other)
        {
            if (layer == null || other == null) return false;
            if (ReferenceEquals(layer, other)) return true;

            if (layer.Layer != null && other.Layer != null)
            {
                return layer.LayerIndexByLayer == other.LayerIndexByLayer
                       && layer.Layer.Function == other.Layer.Function
                       && Math.Abs(layer.Layer.Width - other.Layer.Width) < Tolerance
                       && layer.GetMaterialName(doc) == other.GetMaterialName(doc);
            }

            return layer.IsInCoreBoundary == other.IsInCoreBoundary
                   && Math.Abs(layer.DistanceFromExternalToCenter - other.DistanceFromExternalToCenter) < Tolerance
                   && Math.Abs(layer.WallThickness - other.WallThickness) < Tolerance;
        }

        public static bool IsEqual(Document doc, HostObjectLayerForConfig framedLayer, CompoundStructureLayerInfo layer)
        {
            return IsEqual(doc, framedLayer?.MainLayer, layer);
        }

        public static bool IsEqual(HostObjectLayerForConfig framedLayer, HostObjectLayerForConfig other)
        {
            return IsEqual(null, framedLayer?.MainLayer, other?.MainLayer);
        }

        /// <summary>
        /// Whether the layer configuration is that of the layer.
        /// </summary>
        public static bool IsEqual(Document doc, HostObjectLayerConfigVM layerConfig, CompoundStructureLayerInfo layer)
        {
            return layerConfig != null && layerConfig.IsConfigOf(layer);
        }
    }
}
