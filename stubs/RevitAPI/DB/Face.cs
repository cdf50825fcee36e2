// Stand-in for Autodesk.Revit.DB.Face (RevitAPI.dll): a face of a solid.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        public abstract Mesh Triangulate();

        /// <summary>The area inside the outer loop, less the areas of the inner loops.</summary>
        public abstract double Area { get; }

        /// <summary>The face's boundary: the outer loop counterclockwise about the face's normal, inner loops clockwise.</summary>
        public abstract IList<CurveLoop> GetEdgesAsCurveLoops();
    }
}
