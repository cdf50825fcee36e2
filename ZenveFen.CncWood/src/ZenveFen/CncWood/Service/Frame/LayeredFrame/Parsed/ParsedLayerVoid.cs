/*
 * A parsed void layer with the same layer list, index and virtual flags as a frame layer, but with
 * no beams or pad helpers.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts;

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public class ParsedLayerVoid : IParsedLayer
    {
        public List<FrameLayerM> Layers { get; set; }
        public int LayerIndex { get; set; } = -1;
        public bool IsVirtualByCompoundLayerStructureInfo
        {
            get
            {
                try
                {
                    // A null Layers ends in the catch and yields false.
                    return Layers.Any(l => l.IsVirtualByCompoundLayerStructureInfo);
                }
                catch
                {

                }
                return false;
            }
        }
        public bool IsVirtual { get; set; }
    }
}
