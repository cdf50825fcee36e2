using Autodesk.Revit.DB;
using ZenveFen.Geometry.DataClasses;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// An end point reference of an edge, with the edge and the face that it bounds.
    /// </summary>
    public class PointAndReferenceEdgeFaceInfo
    {
        public PointAndReference PointReference { get; set; }

        public Edge E { get; set; }

        public FaceInfo FI { get; set; }

        public XYZ Point => PointReference.Point;

        public Reference ReferenceAPI => PointReference.ReferenceAPI;
    }
}
