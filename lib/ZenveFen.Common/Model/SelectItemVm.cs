using System.Collections.Generic;
using System.ComponentModel;

namespace ZenveFen.Common.Model
{
    /// <summary>
    /// The items that a chooser shows and the id of the one chosen; a change of the choice is announced.
    /// </summary>
    public class SelectItemVm : INotifyPropertyChanged
    {
        private string _selectedId;

        public event PropertyChangedEventHandler PropertyChanged;

        public List<DisplayModel> Items { get; set; }

        public string SelectedId
        {
            get { return _selectedId; }
            set { _selectedId = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedId))); }
        }
    }
}
