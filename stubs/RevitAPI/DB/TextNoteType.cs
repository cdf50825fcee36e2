// Stand-in for Autodesk.Revit.DB.TextNoteType (Revit API): a type of text notes.
namespace Autodesk.Revit.DB
{
    public class TextNoteType : ElementType
    {
    }
}
