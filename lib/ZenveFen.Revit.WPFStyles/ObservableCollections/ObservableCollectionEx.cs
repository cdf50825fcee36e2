using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ZenveFen.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// The observable collection of the view models: adds ranges, and passes on the property
    /// changes of its items (those that report them) through its public PropertyChanged, with the
    /// item as sender.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> items) : base(items)
        {
            foreach (T item in Items)
            {
                Attach(item);
            }
        }

        /// <summary>
        /// Raised when a property of an item changes; the sender is the item.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Whether the view shows the symbolic preview of the items.
        /// </summary>
        public bool IsSymbolicPreviewVisible { get; set; } = true;

        /// <summary>
        /// Does the action on each item in order.
        /// </summary>
        public void ForEach(System.Action<T> action)
        {
            foreach (T item in Items)
            {
                action(item);
            }
        }

        /// <summary>
        /// Adds the items in order, then tells the view once that the collection changed.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }

            CheckReentrancy();
            foreach (T item in new List<T>(items))
            {
                Items.Add(item);
                Attach(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Adds handler to those that get the property changes of the items.
        /// </summary>
        public void SetPropertyChanged(PropertyChangedEventHandler handler)
        {
            PropertyChanged += handler;
        }

        private PropertyChangedEventHandler _setHandler;

        /// <summary>
        /// Makes handler the one that this method set: it replaces the handler given by an earlier
        /// call (handlers added otherwise stay), so a view model that sets it again is not called
        /// twice.
        /// </summary>
        public void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler)
        {
            if (_setHandler != null)
            {
                PropertyChanged -= _setHandler;
            }

            _setHandler = handler;
            if (handler != null)
            {
                PropertyChanged += handler;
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
            PropertyChanged?.Invoke(sender, e);
        }
    }
}
