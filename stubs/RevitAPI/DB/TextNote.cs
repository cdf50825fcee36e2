// Stand-in for Autodesk.Revit.DB.TextNote (RevitAPI.dll): a text note placed in a view.
using System;

namespace Autodesk.Revit.DB
{
    public class TextNote : Element
    {
        private readonly double _rotation;

        private TextNote(Document document, View view, XYZ position, string text, TextNoteOptions options) : base(document)
        {
            View = view;
            Coord = position;
            Text = text;
            HorizontalAlignment = options.HorizontalAlignment;
            _rotation = options.Rotation;
            ChangeTypeId(options.TypeId);
        }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            if (!(document.GetElement(viewId) is View view))
                throw new ArgumentException("viewId is not a view of this document.", nameof(viewId));
            if (!(document.GetElement(options.TypeId) is TextNoteType))
                throw new ArgumentException("The type is not a text note type of this document.", nameof(options));
            return new TextNote(document, view, position, text, options);
        }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId) =>
            Create(document, viewId, position, text, new TextNoteOptions(typeId));

        public View View { get; }

        public XYZ Coord { get; set; }

        public string Text { get; set; }

        public HorizontalTextAlignment HorizontalAlignment { get; set; }

        public TextNoteType TextNoteType => Document.GetElement(GetTypeId()) as TextNoteType;

        /// <summary>
        /// Width on paper, in feet.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Height on paper, in feet: one text size of the type for each line.
        /// </summary>
        public double Height =>
            (TextNoteType?.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble() ?? 0) * (Text ?? "").Split('\r', '\n').Length;

        /// <summary>
        /// The direction the text runs in: the view's right direction turned by the rotation about the view direction.
        /// </summary>
        public XYZ BaseDirection => View.RightDirection * Math.Cos(_rotation) + View.UpDirection * Math.Sin(_rotation);

        public XYZ UpDirection => View.ViewDirection.CrossProduct(BaseDirection);

        internal override void Translate(XYZ translation)
        {
            Coord = Coord + translation;
        }
    }
}
