namespace ZenveFen.SplitExtentions.Models
{
    /// <summary>
    /// A host to split or to insert on, with the model of the host.
    /// </summary>
    public class HostSplitM
    {
        public HostM HostModel { get; set; }
    }
}
