/*
 * Pairs a sorting-and-numbering type with a flag for whether it is selected. Only IsSelected
 * raises PropertyChanged, so setting Item does not notify bound views.
 */
using System.ComponentModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering;

namespace ZenveFen.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>One sorting and numbering step, and whether it runs.</summary>
    public class MultiSelectSortNumberItemModel : INotifyPropertyChanged
    {
        private bool _isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public MultiSelectSortNumberItemModel()
        {
        }

        public MultiSelectSortNumberItemModel(SortAndNumberingType item, bool isSelected)
        {
            Item = item;
            // The field is set directly, so constructing an item raises no change event.
            _isSelected = isSelected;
        }

        public SortAndNumberingType Item { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected))); }
        }
    }
}
