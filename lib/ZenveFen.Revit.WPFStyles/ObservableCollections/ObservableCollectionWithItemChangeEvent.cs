using System.Collections.Generic;
using System.ComponentModel;

namespace ZenveFen.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// An observable collection that passes on the property changes of the items it holds (those
    /// that report them) through ItemPropertyChanged, with the item as sender.
    /// </summary>
    public class ObservableCollectionWithItemChangeEvent<T> : ObservableCollectionEx<T>
    {
        public ObservableCollectionWithItemChangeEvent()
        {
        }

        public ObservableCollectionWithItemChangeEvent(IEnumerable<T> items) : base(items)
        {
        }

        public event PropertyChangedEventHandler ItemPropertyChanged
        {
            add => PropertyChanged += value;
            remove => PropertyChanged -= value;
        }
    }
}
