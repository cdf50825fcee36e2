namespace ZenveFen.Common.Model
{
    /// <summary>
    /// An item shown to the user with the value it stands for.
    /// </summary>
    public class DisplayModel<T> : DisplayModel
    {
        public DisplayModel()
        {
        }

        public DisplayModel(string id, string name, T value) : base(id, name)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
