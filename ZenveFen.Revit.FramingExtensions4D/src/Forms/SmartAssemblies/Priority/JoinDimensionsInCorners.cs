/*
 * Holds six flags for placing dimension notes, and GetCopy gives a duplicate of them with no
 * listeners attached.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// How the notes of dimensions are placed: whether the dimension lines join in the corners,
    /// and on which sides a note gets an underline.
    /// </summary>
    public class JoinDimensionsInCorners : INotifyPropertyChanged
    {
        private bool _joinDimensionCorners;
        private bool _putNoteUnderlines;
        /// <summary>
        /// The four side flags are independent of PutNoteUnderlines and of each other, and nothing
        /// here clears them when underlines are switched off.
        /// </summary>
        private bool _noteUnderlineTop;
        private bool _noteUnderlineBottom;
        private bool _noteUnderlineLeft;
        private bool _noteUnderlineRight;

        /// <summary>
        /// Each setter raises PropertyChanged even when the new value equals the old one.
        /// </summary>
        public bool JoinDimensionCorners { get => _joinDimensionCorners; set { _joinDimensionCorners = value; OnPropertyChanged(); } }

        public bool PutNoteUnderlines { get => _putNoteUnderlines; set { _putNoteUnderlines = value; OnPropertyChanged(); } }

        public bool NoteUnderlineTop { get => _noteUnderlineTop; set { _noteUnderlineTop = value; OnPropertyChanged(); } }

        public bool NoteUnderlineBottom { get => _noteUnderlineBottom; set { _noteUnderlineBottom = value; OnPropertyChanged(); } }

        public bool NoteUnderlineLeft { get => _noteUnderlineLeft; set { _noteUnderlineLeft = value; OnPropertyChanged(); } }

        public bool NoteUnderlineRight { get => _noteUnderlineRight; set { _noteUnderlineRight = value; OnPropertyChanged(); } }

        public event PropertyChangedEventHandler PropertyChanged;

        public JoinDimensionsInCorners GetCopy()
        {
            // MemberwiseClone copies all six flags and also the event field, so without the next
            // step the copy would share the original's listeners.
            var copy = (JoinDimensionsInCorners)MemberwiseClone();
            // Cleared so that changing the copy never notifies whoever listens to the original.
            copy.PropertyChanged = null;
            return copy;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
