using System.ComponentModel;

namespace ZenveFen.Common.Model
{
    /// <summary>
    /// An item shown to the user: its id and its name; a change of either is announced. An item
    /// made without them (none chosen yet) has an empty id, which the callers look up as a string.
    /// </summary>
    public class DisplayModel : INotifyPropertyChanged
    {
        private string _id = string.Empty;
        private string _name;

        public DisplayModel()
        {
        }

        public DisplayModel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id
        {
            get { return _id; }
            set { _id = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Id))); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); }
        }

        public static DisplayModel<T> Create<T>(string id, string name, T value)
        {
            return new DisplayModel<T>(id, name, value);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
