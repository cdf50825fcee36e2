using System.ComponentModel;
using ZenveFen.Common.Model;

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// A saved configuration chosen in a list (its id and name; "-1" for none), whether it is
    /// used, and whether the choice may be changed.
    /// </summary>
    public class PersistableConfigurationSelectItemModel : INotifyPropertyChanged
    {
        private bool _isSelected;
        private bool _isReadOnly;

        public event PropertyChangedEventHandler PropertyChanged;

        public DisplayModel Item { get; set; } = new DisplayModel("-1", string.Empty);

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged(nameof(IsSelected)); }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; OnPropertyChanged(nameof(IsReadOnly)); }
        }

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
