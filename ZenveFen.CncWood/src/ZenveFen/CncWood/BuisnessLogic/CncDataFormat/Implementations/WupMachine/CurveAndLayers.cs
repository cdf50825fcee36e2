using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Geometry;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// A trimming curve of a sheeting layer, with the layers that it is cut through at once: the
    /// first is the layer the curve comes from; CombinedCurves are the same curve on the layers
    /// behind it. Depth, how deep the cut goes, is the thickness of all its layers together.
    /// </summary>
    public class CurveAndLayers
    {
        public Curve TrimCurve { get; set; }

        public List<HostLayer> Layers { get; set; } = new List<HostLayer>();

        public List<IParsedLayer> PanelingLayers { get; set; } = new List<IParsedLayer>();

        public List<Curve> CombinedCurves { get; set; } = new List<Curve>();

        public double Depth => Layers.Sum(x => x.PI.GetDistanceBetweenPlanes(x.PE));
    }
}
