using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup
{
    /// <summary>
    /// An item with its tick in a list to choose from; a changed tick is told to the views.
    /// </summary>
    public class SelectItemModel<T> : INotifyPropertyChanged
    {
        private bool _isSelected;

        public SelectItemModel(T item, bool isSelected)
        {
            Item = item;
            _isSelected = isSelected;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Item { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }
    }
}
