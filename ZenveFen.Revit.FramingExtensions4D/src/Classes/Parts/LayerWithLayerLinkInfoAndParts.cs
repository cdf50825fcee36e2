/*
 * Pairs a layer and its link configuration with the Revit parts of that layer, so the link flags
 * can be read alongside the parts they govern.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// Class LayerWithLayerLinkInfoAndParts.
    /// </summary>
    public class LayerWithLayerLinkInfoAndParts
    {
        public LayerAndLayersLinkInfo LayerWithLinkInfo;
        public List<Autodesk.Revit.DB.Part> Parts = new List<Autodesk.Revit.DB.Part>();
    }
}
