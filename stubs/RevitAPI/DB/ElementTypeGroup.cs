// Stand-in for Autodesk.Revit.DB.ElementTypeGroup (RevitAPI.dll).
namespace Autodesk.Revit.DB
{
    public enum ElementTypeGroup
    {
        TextNoteType,
        LinearDimensionType,
    }
}
