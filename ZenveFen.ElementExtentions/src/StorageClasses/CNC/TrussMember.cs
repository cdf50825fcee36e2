namespace ZenveFen.ElementExtentions.StorageClasses.CNC
{
    /// <summary>A chord or web of a truss as a CNC machine takes it.</summary>
    public class TrussMember : CNCElement
    {
        public TrussMember(CNCElement member) : base(member)
        {
        }
    }
}
