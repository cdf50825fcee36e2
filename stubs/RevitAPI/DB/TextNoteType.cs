// Stand-in for Autodesk.Revit.DB.TextNoteType (RevitAPI.dll): a text type; its font, size and offsets are its parameters.
namespace Autodesk.Revit.DB
{
    public class TextNoteType : ElementType
    {
        /// <summary>
        /// The stand-in's way of creating a text type in the document.
        /// </summary>
        public TextNoteType(Document document, string name) : base(document, name) { }
    }
}
