using System.ComponentModel;

namespace ZenveFen.Common.UI
{
    /// <summary>
    /// One item offered in a multi-select window: its caption and whether it is chosen.
    /// </summary>
    public class MultiSelectItemModel<T> : INotifyPropertyChanged
    {
        private bool _isSelected;

        public MultiSelectItemModel(bool isSelected, string displayName, T item)
        {
            _isSelected = isSelected;
            DisplayName = displayName;
            Item = item;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        public string DisplayName { get; }

        public T Item { get; }
    }
}
