/*
 * Holds the dimensioning options for one kind of rebar as plain flags plus a positioning rule, and
 * every setter raises PropertyChanged. By default both directions are dimensioned, with no
 * bar-to-bar or host-face distances, and PositioningRule starts at BottomRight, the enum's zero
 * value.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// How the rebars of one kind are dimensioned in an assembly view: in which directions,
    /// whether the distances between the bars and the faces of the host element are measured, and
    /// where the dimensions are placed.
    /// </summary>
    public class RebarsBarDimensioningSettings : INotifyPropertyChanged
    {
        private bool _horizontal = true;
        private bool _vertical = true;
        private bool _distancesBetweenRebars;
        private bool _includeHostElementFaces;
        /// <summary>
        /// This flag is excluded from XML, so after loading it is always back to true, whatever it
        /// held when saved.
        /// </summary>
        private bool _includeHostElementFacesEnabled = true;
        private RebarDimensionPositioningRules _positioningRule;
        private bool _useMaxDistance;

        public bool Horizontal { get => _horizontal; set { _horizontal = value; OnPropertyChanged("Horizontal"); } }

        public bool Vertical { get => _vertical; set { _vertical = value; OnPropertyChanged("Vertical"); } }

        public bool DistancesBetweenRebars { get => _distancesBetweenRebars; set { _distancesBetweenRebars = value; OnPropertyChanged("DistancesBetweenRebars"); } }

        public bool IncludeHostElementFaces { get => _includeHostElementFaces; set { _includeHostElementFaces = value; OnPropertyChanged("IncludeHostElementFaces"); } }

        [XmlIgnore]
        public bool IncludeHostElementFacesEnabled { get => _includeHostElementFacesEnabled; set { _includeHostElementFacesEnabled = value; OnPropertyChanged("IncludeHostElementFacesEnabled"); } }

        public RebarDimensionPositioningRules PositioningRule { get => _positioningRule; set { _positioningRule = value; OnPropertyChanged("PositioningRule"); } }

        public bool UseMaxDistance { get => _useMaxDistance; set { _useMaxDistance = value; OnPropertyChanged("UseMaxDistance"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each setter passes its own name as a literal, so renaming a property without its string
        /// leaves listeners hearing the old name; the event fires even when the value is unchanged.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
