using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prism.Events;
using ZenveFen.Common.Events;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Common.Ordering.ViewModel
{
    /// <summary>
    /// The choice of one ordering of lists of T among those the provider gives: the one of the
    /// selected Guid, else the one of the default Guid, else the first. A new choice is published as
    /// an ItemChangedEvent on the event aggregator.
    /// </summary>
    public class OrderByViewModel<T> : INotifyPropertyChanged
    {
        private readonly IEventAggregator _eventAggregator;
        private IOrderBy<List<T>> _selectedItem;

        public OrderByViewModel(string selectedGuid, IEventAggregator eventAggregator, IProvider<List<IOrderBy<List<T>>>> provider, string defaultGuid)
        {
            _eventAggregator = eventAggregator;
            Items = provider?.Provide() ?? new List<IOrderBy<List<T>>>();
            _selectedItem = Items.Find(x => x.Guid == selectedGuid)
                            ?? Items.Find(x => x.Guid == defaultGuid)
                            ?? (Items.Count > 0 ? Items[0] : null);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<IOrderBy<List<T>>> Items { get; }

        public IOrderBy<List<T>> SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                    return;
                _selectedItem = value;
                OnPropertyChanged();
                _eventAggregator?.GetEvent<ItemChangedEvent<IOrderBy<List<T>>>>().Publish(value);
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
