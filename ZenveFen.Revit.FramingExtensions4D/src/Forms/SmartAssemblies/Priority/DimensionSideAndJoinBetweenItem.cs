using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// Whether the elements of a view are dimensioned at one position (sides, front, back), and
    /// whether those dimensions join the ones of the next position.
    /// </summary>
    public class DimensionSideAndJoinBetweenItem : INotifyPropertyChanged
    {
        private bool _createDimensions;
        private bool _joinDimensionsBetweenPositions;
        private DimensionElementsInViewPosition _position;

        public bool CreateDimensions
        {
            get => _createDimensions;
            set { _createDimensions = value; OnPropertyChanged(); }
        }

        public bool JoinDimensionsBetweenPositions
        {
            get => _joinDimensionsBetweenPositions;
            set { _joinDimensionsBetweenPositions = value; OnPropertyChanged(); }
        }

        public DimensionElementsInViewPosition Position
        {
            get => _position;
            set { _position = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
