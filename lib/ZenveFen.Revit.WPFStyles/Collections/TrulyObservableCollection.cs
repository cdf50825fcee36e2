/*
 * Keeps a PropertyChanged handler on exactly the items the collection holds. Every insert, set,
 * remove and clear override adds or drops the handler alongside the base change. A property change
 * of an item is then raised as a CollectionChanged Replace of that item with itself at its index.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ZenveFen.Revit.WPFStyles.Collections
{
    /// <summary>
    /// An observable collection that also reports a change of any property of an item it holds,
    /// as a replacement of that item.
    /// </summary>
    public class TrulyObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        public TrulyObservableCollection()
        {
        }

        public TrulyObservableCollection(IEnumerable<T> items) : base(items)
        {
            // The base constructor copies the items without calling InsertItem, so they must be
            // hooked here.
            foreach (var item in Items)
                item.PropertyChanged += ItemPropertyChanged;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.PropertyChanged += ItemPropertyChanged;
        }

        protected override void RemoveItem(int index)
        {
            // The handler is dropped before the base removal, while this[index] is still the
            // leaving item.
            this[index].PropertyChanged -= ItemPropertyChanged;
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, T item)
        {
            // The outgoing item is unhooked before the base replaces it; otherwise it would keep
            // raising changes for a slot it no longer holds.
            this[index].PropertyChanged -= ItemPropertyChanged;
            base.SetItem(index, item);
            item.PropertyChanged += ItemPropertyChanged;
        }

        protected override void ClearItems()
        {
            foreach (var item in Items)
                item.PropertyChanged -= ItemPropertyChanged;
            base.ClearItems();
        }

        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = (T)sender;
            // IndexOf finds the first equal item. If an item is held twice, it is hooked twice and
            // raises twice, and both events report the first index.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, item, IndexOf(item)));
        }
    }
}
