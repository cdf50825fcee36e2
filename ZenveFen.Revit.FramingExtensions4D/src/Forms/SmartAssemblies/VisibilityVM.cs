using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// From which sides (front, side, back) the elements of an assembly view are dimensioned, and
    /// whether precast concrete counts as concrete.
    /// </summary>
    public class VisibilityVM : INotifyPropertyChanged
    {
        private bool _front = true;
        private bool _side = true;
        private bool _back = true;
        private bool _includePrecastConcreateToConreate;

        public VisibilityVM()
        {
        }

        /// <summary>
        /// A copy of the other's values.
        /// </summary>
        public VisibilityVM(VisibilityVM other)
        {
            if (other == null) return;
            _front = other.Front;
            _side = other.Side;
            _back = other.Back;
            _includePrecastConcreateToConreate = other.IncludePrecastConcreateToConreate;
        }

        public bool Front { get => _front; set { _front = value; OnPropertyChanged(); } }

        public bool Side { get => _side; set { _side = value; OnPropertyChanged(); } }

        public bool Back { get => _back; set { _back = value; OnPropertyChanged(); } }

        public bool IncludePrecastConcreateToConreate { get => _includePrecastConcreateToConreate; set { _includePrecastConcreateToConreate = value; OnPropertyChanged(); } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handles a change of these settings; none of them depends on another, so nothing else
        /// changes with it.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
        }

        public VisibilityVM GetCopy() => new VisibilityVM(this);

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
