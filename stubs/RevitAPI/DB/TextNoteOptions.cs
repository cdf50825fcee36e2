// Stand-in for Autodesk.Revit.DB.TextNoteOptions (Revit API): how TextNote.Create makes a note.
namespace Autodesk.Revit.DB
{
    public class TextNoteOptions
    {
        public TextNoteOptions(ElementId typeId)
        {
            TypeId = typeId;
        }

        public ElementId TypeId { get; set; }
        public HorizontalTextAlignment HorizontalAlignment { get; set; }
        public double Rotation { get; set; }
    }
}
