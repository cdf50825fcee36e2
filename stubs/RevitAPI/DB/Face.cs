// Stand-in for Autodesk.Revit.DB.Face (Revit API): a face of a solid.
namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        public abstract Mesh Triangulate();
    }
}
