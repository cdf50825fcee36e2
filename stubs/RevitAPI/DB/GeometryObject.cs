// Stand-in for Autodesk.Revit.DB.GeometryObject (Revit API): the base of curves, solids and other geometry.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
    }
}
