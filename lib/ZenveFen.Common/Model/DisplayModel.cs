namespace ZenveFen.Common.Model
{
    /// <summary>
    /// An item picked in the UI: the id it is stored and found by, and the name shown.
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
    }
}
