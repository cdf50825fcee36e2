namespace ZenveFen.ElementExtentions.StorageClasses
{
    /// <summary>
    /// One choice of a list: the key that is stored, the caption that is shown, and a tag.
    /// </summary>
    public class KeyValue
    {
        public KeyValue()
        {
        }

        public KeyValue(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public string Tag { get; set; }

        public override string ToString()
        {
            return Value;
        }
    }
}
