// Stand-in for Autodesk.Revit.DB.ElementTypeGroup (Revit API).
namespace Autodesk.Revit.DB
{
    public enum ElementTypeGroup
    {
        TextNoteType,
    }
}
