namespace ZenveFen.SplitExtentions.Models
{
    /// <summary>
    /// What a panel made from a host keeps of its making: the unique id of the host it was made from.
    /// </summary>
    public class SidePanel
    {
        public string HostGUID { get; set; }
    }
}
