/*
 * Wraps a TextNoteText so the UI can edit its parameter, a DisplayModel, and its string text. Both
 * are read and written through the base wrapper's GetValue and SetValue.
 */
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.WorkshopDrawings.TextNote;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote
{
    public class TextNoteTextWrapper : ModelWrapper<TextNoteText>
    {
        #region Constructors

        public TextNoteTextWrapper(TextNoteText model) : base(model)
        {
        }

        public DisplayModel Parameter
        {
            get => GetValue<DisplayModel>();
            set => SetValue(value);
        }

        public string Text
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        #endregion Constructors
    }
}
