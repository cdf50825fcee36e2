using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// A possible cut found on an element, before it is worked out into a cut: the faces that the
    /// cut leaves in the element.
    /// </summary>
    public class CutInfo
    {
        public List<FaceInfo> AllFaces { get; set; } = new List<FaceInfo>();

        /// <summary>
        /// The edges of all the faces.
        /// </summary>
        public List<Edge> AllFacesEdges => AllFaces.SelectMany(fi => fi.F.EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.Cast<Edge>())).ToList();
    }
}
