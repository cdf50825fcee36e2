using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// A trimming curve of a sheeting layer, with the layers that it is cut through at once: the
    /// first is the layer the curve comes from; CombinedCurves are the same curve on the layers
    /// behind it.
    /// </summary>
    public class CurveAndLayers
    {
        public Curve TrimCurve { get; set; }

        public List<HostLayer> Layers { get; } = new List<HostLayer>();

        public List<ParsedLayerPaneling> PanelingLayers { get; } = new List<ParsedLayerPaneling>();

        public List<Curve> CombinedCurves { get; } = new List<Curve>();
    }
}
