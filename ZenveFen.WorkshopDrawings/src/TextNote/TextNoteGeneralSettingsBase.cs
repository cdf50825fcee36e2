/*
 * Bindable settings for creating text notes: placement relative to the dimension line, an offset,
 * and whether to create notes at all, with the underline flag derived from placement.
 */
using System.Xml.Serialization;
using ZenveFen.Common.Model;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.WorkshopDrawings.TextNote
{
    public class TextNoteGeneralSettingsBase : BindableBase
    {
        private TextNotePosition _textNotePositionType;
        private double _offset;

        /// <summary>
        /// Defaults to true, so notes are created unless turned off.
        /// </summary>
        private bool _createTextNotes = true;
        public TextNoteGeneralSettingsBase()
        {
        }

        public TextNotePosition TextNotePositionType
        {
            get
            {
                return _textNotePositionType;
            }
            set
            {
                SetProperty(ref _textNotePositionType, value);
                // Raised by hand because IsTextNoteUnderlined has no setter and depends on this
                // value; bound views would otherwise keep a stale underline state.
                OnPropertyChanged(nameof(IsTextNoteUnderlined));
            }
        }

        public bool CreateTextNotes
        {
            get { return _createTextNotes; }
            set { SetProperty(ref _createTextNotes, value); }
        }


        /// <summary>
        /// TextNoteManager multiplies this by the view scale, so it is a paper-space distance.
        /// </summary>
        public double Offset
        {
            get { return _offset; }
            set { SetProperty(ref _offset, value); }
        }

        /// <summary>
        /// Excluded from XML because it is always recomputed from TextNotePositionType.
        /// </summary>
        [XmlIgnore]
        public bool IsTextNoteUnderlined
        {
            get
            {
                return TextNotePositionType == TextNotePosition.AboveLine;
            }
        }
    }
}
