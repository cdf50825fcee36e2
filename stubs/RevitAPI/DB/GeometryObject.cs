// Stand-in for Autodesk.Revit.DB.GeometryObject (RevitAPI.dll): the base of curves, faces and solids.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
    }
}
