// Stand-in for Autodesk.Revit.DB.SolidUtils of the Revit API: the solid moved by a transform.
namespace Autodesk.Revit.DB
{
    public static class SolidUtils
    {
        public static Solid CreateTransformed(Solid solid, Transform transform) => solid.CreateTransformed(transform);
    }
}
