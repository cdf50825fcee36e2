using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.Models;

namespace ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// The planar faces of the solids (the joined ones among them), each placed by the transform.
    /// </summary>
    public class FaceInfoCollectorWithJoinedFacesCollector
    {
        public List<FaceInfo> Collect(List<Solid> solids, Transform transform) =>
            solids.SelectMany(s => s.Faces.OfType<PlanarFace>()).Select(f => new FaceInfo(f, transform ?? Transform.Identity)).ToList();
    }
}
