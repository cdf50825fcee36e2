using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// An item of a priority list with its priority number.
    /// </summary>
    public class PriorityItem<T> : INotifyPropertyChanged
    {
        private int _priority;
        private T _item;

        public PriorityItem()
        {
        }

        public PriorityItem(int priority, T item)
        {
            _priority = priority;
            _item = item;
        }

        public int Priority
        {
            get => _priority;
            set { _priority = value; OnPropertyChanged(); }
        }

        public T Item
        {
            get => _item;
            set { _item = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A copy of the item's values that no one listens to yet.
        /// </summary>
        protected TCopy CopyValues<TCopy>() where TCopy : PriorityItem<T>
        {
            var copy = (TCopy)MemberwiseClone();
            copy.PropertyChanged = null;
            return copy;
        }
    }
}
