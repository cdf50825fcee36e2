namespace ZenveFen.Common.Model
{
    /// <summary>
    /// An item shown to the user: its id and its name.
    /// </summary>
    public class DisplayModel
    {
        public DisplayModel()
        {
        }

        public DisplayModel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }

        public string Name { get; set; }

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
