using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZenveFen.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// The observable collection of the view models.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> items) : base(items)
        {
        }
    }
}
