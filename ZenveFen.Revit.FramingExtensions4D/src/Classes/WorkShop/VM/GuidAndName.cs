namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// A configuration as a list shows it: its id and its name. Two of them are equal when their
    /// ids are, so a copy selects the same entry of a list.
    /// </summary>
    public class GuidAndName
    {
        public GuidAndName()
        {
        }

        public GuidAndName(string guid, string name)
        {
            GUID = guid;
            Name = name;
        }

        public string GUID { get; set; }

        public string Name { get; set; }

        public override bool Equals(object obj)
        {
            return obj is GuidAndName other && other.GUID == GUID;
        }

        public override int GetHashCode()
        {
            return GUID?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
