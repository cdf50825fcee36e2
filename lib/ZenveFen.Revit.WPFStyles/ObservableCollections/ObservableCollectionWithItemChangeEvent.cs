using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ZenveFen.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// An observable collection that also passes on the property changes of the items it holds
    /// (those that report them), through ItemPropertyChanged with the item as sender.
    /// </summary>
    public class ObservableCollectionWithItemChangeEvent<T> : ObservableCollection<T>
    {
        public event PropertyChangedEventHandler ItemPropertyChanged;

        public ObservableCollectionWithItemChangeEvent()
        {
        }

        public ObservableCollectionWithItemChangeEvent(IEnumerable<T> items) : base(items)
        {
            foreach (T item in Items)
            {
                Attach(item);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Attach(item);
        }

        protected override void RemoveItem(int index)
        {
            Detach(this[index]);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, T item)
        {
            Detach(this[index]);
            base.SetItem(index, item);
            Attach(item);
        }

        protected override void ClearItems()
        {
            foreach (T item in Items)
            {
                Detach(item);
            }

            base.ClearItems();
        }

        private void Attach(T item)
        {
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += OnItemPropertyChanged;
            }
        }

        private void Detach(T item)
        {
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= OnItemPropertyChanged;
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }
    }
}
