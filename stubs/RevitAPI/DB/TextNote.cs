// Stand-in for Autodesk.Revit.DB.TextNote (Revit API): a text placed in a view.
namespace Autodesk.Revit.DB
{
    public class TextNote : Element
    {
        public string Text { get; set; } = string.Empty;

        public XYZ Coord { get; set; } = XYZ.Zero;

        public TextNoteType TextNoteType { get; set; }
    }
}
