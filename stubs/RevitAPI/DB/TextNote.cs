// Stand-in for Autodesk.Revit.DB.TextNote (Revit API): a text placed in a view.
using System;

namespace Autodesk.Revit.DB
{
    public class TextNote : Element
    {
        private double _rotation;

        public string Text { get; set; } = string.Empty;

        public XYZ Coord { get; set; } = XYZ.Zero;

        public TextNoteType TextNoteType
        {
            get => Document?.GetElement(TypeId) as TextNoteType;
            set => TypeId = value?.Id ?? ElementId.InvalidElementId;
        }

        public HorizontalTextAlignment HorizontalAlignment { get; set; }

        /// <summary>Width on paper, in feet.</summary>
        public double Width { get; set; }

        /// <summary>Height on paper, in feet: the text size of the type for each line.</summary>
        public double Height =>
            (TextNoteType?.get_Parameter(BuiltInParameter.TEXT_SIZE)?.AsDouble() ?? 0) * Text.Split('\n').Length;

        private View View => Document?.GetElement(OwnerViewId) as View;

        /// <summary>The direction the text runs in: the view's right direction turned by the note's rotation.</summary>
        public XYZ BaseDirection => View.RightDirection * Math.Cos(_rotation) + View.UpDirection * Math.Sin(_rotation);

        /// <summary>
        /// Places the note in the view with the options' type, alignment and rotation; the note has
        /// its alignment parameters as Revit's notes have.
        /// </summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            document.EnsureModifiable();
            if (!(document.GetElement(viewId) is View))
                throw new Autodesk.Revit.Exceptions.ArgumentException("viewId is not a view of the document.");
            if (!(document.GetElement(options.TypeId) is TextNoteType))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The type is not a text note type of the document.");

            var textNote = new TextNote
            {
                Text = text ?? string.Empty,
                Coord = position,
                HorizontalAlignment = options.HorizontalAlignment,
                _rotation = options.Rotation,
                TypeId = options.TypeId,
                OwnerViewId = viewId
            };
            textNote.AddParameter(new Parameter(BuiltInParameter.TEXT_ALIGN_HORZ, StorageType.Integer, (int)ToFlags(options.HorizontalAlignment)));
            textNote.AddParameter(new Parameter(BuiltInParameter.TEXT_ALIGN_VERT, StorageType.Integer, (int)TextAlignFlags.TEF_ALIGN_TOP));
            document.AddElement(textNote);
            return textNote;
        }

        private static TextAlignFlags ToFlags(HorizontalTextAlignment alignment) =>
            alignment == HorizontalTextAlignment.Right ? TextAlignFlags.TEF_ALIGN_RIGHT
            : alignment == HorizontalTextAlignment.Center ? TextAlignFlags.TEF_ALIGN_CENTER
            : TextAlignFlags.TEF_ALIGN_LEFT;
    }
}
