using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// An item of a priority list of dimensioned items that can be switched on and off: whether
    /// its dimensions show the quantity and a name, and whether they take a reference on one side
    /// of the host only. In the window, one item is selected to be moved, and some cannot be
    /// switched.
    /// </summary>
    public class PriorityItemOnOff<T> : PriorityItem<T>
    {
        private bool _onOff;
        private bool _isSelected;
        private bool _isEnabled = true;
        private bool _quantity = true;
        private string _dimensionName = "";
        private bool _createDimensionWithSingleHostSideReference;

        public PriorityItemOnOff()
        {
        }

        public PriorityItemOnOff(int priority, T item, bool onOff) : base(priority, item)
        {
            _onOff = onOff;
        }

        public bool OnOff
        {
            get => _onOff;
            set { _onOff = value; OnPropertyChanged(); }
        }

        public bool Quantity
        {
            get => _quantity;
            set { _quantity = value; OnPropertyChanged(); }
        }

        public string DimensionName
        {
            get => _dimensionName;
            set { _dimensionName = value; OnPropertyChanged(); }
        }

        public bool CreateDimensionWithSingleHostSideReference
        {
            get => _createDimensionWithSingleHostSideReference;
            set { _createDimensionWithSingleHostSideReference = value; OnPropertyChanged(); }
        }

        [XmlIgnore]
        public bool IsSelected
        {
            get => _isSelected;
            set { _isSelected = value; OnPropertyChanged(); }
        }

        [XmlIgnore]
        public bool IsEnabled
        {
            get => _isEnabled;
            set { _isEnabled = value; OnPropertyChanged(); }
        }

        public PriorityItemOnOff<T> GetCopy()
        {
            return CopyValues<PriorityItemOnOff<T>>();
        }
    }
}
