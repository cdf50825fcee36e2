using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Library
{
    /// <summary>
    /// A folder chosen by the user (browsed to or typed), with the caption shown beside it.
    /// </summary>
    public class MultiSelectItemWithBrowseCommandModel : INotifyPropertyChanged
    {
        private string _item = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The folder's path.</summary>
        public string Item
        {
            get { return _item; }
            set { _item = value; OnPropertyChanged(nameof(Item)); }
        }

        public string DisplayName { get; set; } = string.Empty;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
