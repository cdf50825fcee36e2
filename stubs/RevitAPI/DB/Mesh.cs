// Stand-in for Autodesk.Revit.DB.Mesh (Revit API): a triangulation, read here by its vertices.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Mesh : GeometryObject
    {
        internal Mesh(IList<XYZ> vertices)
        {
            Vertices = vertices;
        }

        public IList<XYZ> Vertices { get; }
    }
}
