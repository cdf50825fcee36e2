// Stand-in for Autodesk.Revit.DB.TagOrientation (Revit API): how a tag's text runs.
namespace Autodesk.Revit.DB
{
    public enum TagOrientation
    {
        Horizontal = 0,
        Vertical = 1,
    }
}
