using System.ComponentModel;

namespace ZenveFen.Common.Model
{
    /// <summary>
    /// An item shown to the user: its id and its name (a renamed item tells its views).
    /// </summary>
    public class DisplayModel : INotifyPropertyChanged
    {
        private string _name;

        public DisplayModel()
        {
        }

        public DisplayModel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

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
