// Stand-in for Autodesk.Revit.DB.TextNoteType (Revit API): a type of text notes; its font, size and offsets are its parameters.
namespace Autodesk.Revit.DB
{
    public class TextNoteType : ElementType
    {
    }
}
