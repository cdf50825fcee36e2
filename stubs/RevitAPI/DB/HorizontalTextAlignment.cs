// Stand-in for Autodesk.Revit.DB.HorizontalTextAlignment (RevitAPI.dll).
namespace Autodesk.Revit.DB
{
    public enum HorizontalTextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }
}
