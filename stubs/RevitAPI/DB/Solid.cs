// Stand-in for Autodesk.Revit.DB.Solid (Revit API): a closed solid given by its faces.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
        internal Solid(IEnumerable<Face> faces)
        {
            Faces = new FaceArray(faces);
        }

        public FaceArray Faces { get; }
    }
}
