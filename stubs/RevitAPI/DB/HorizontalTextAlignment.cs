// Stand-in for Autodesk.Revit.DB.HorizontalTextAlignment (Revit API).
namespace Autodesk.Revit.DB
{
    public enum HorizontalTextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }
}
