/*
 * One parsed layer: its index, the frame layers it groups, and two virtual flags, one of them
 * read-only.
 */
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public interface IParsedLayer
    {
        int LayerIndex { get; set; }

        List<FrameLayerM> Layers { get; set; }

        bool IsVirtualByCompoundLayerStructureInfo { get; }

        bool IsVirtual { get; set; }
    }
}
