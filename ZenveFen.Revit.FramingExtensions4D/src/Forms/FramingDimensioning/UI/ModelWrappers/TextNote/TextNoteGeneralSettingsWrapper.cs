/*
 * Wraps TextNoteGeneralSettings for the UI. The text note type, offset, creation switch, position
 * and underline setting go through GetValue and SetValue, while two further members live only on
 * the wrapper.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.WorkshopDrawings.TextNote;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote
{
    public class TextNoteGeneralSettingsWrapper : ModelWrapper<TextNoteGeneralSettings>
    {
        #region Constructors

        public TextNoteGeneralSettingsWrapper(TextNoteGeneralSettings model, bool displayFullTextNoteSettings) : base(model)
        {
            DisplayFullTextNoteSettings = displayFullTextNoteSettings;
        }

        /// <summary>
        /// A plain auto-property kept on the wrapper, not in the model. It holds the flag passed to
        /// the constructor and raises no change notification when set later.
        /// </summary>
        public bool DisplayFullTextNoteSettings { get; set; }

        /// <summary>
        /// The list of type choices is also wrapper-only, and XmlIgnore makes XmlSerializer skip it
        /// when this wrapper is serialized.
        /// </summary>
        [XmlIgnore]
        public List<DisplayModel> TextNoteTypes { get; set; }

        public DisplayModel TextNoteType
        {
            get => GetValue<DisplayModel>();
            set => SetValue(value);
        }

        public double Offset
        {
            get => GetValue<double>();
            set => SetValue(value);
        }

        public bool CreateTextNotes
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public TextNotePosition TextNotePositionType
        {
            get => GetValue<TextNotePosition>();
            set => SetValue(value);
        }

        public bool IsTextNoteUnderlined
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        #endregion Constructors
    }
}
