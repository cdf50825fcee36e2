namespace ZenveFen.SplitExtentions.Models
{
    public class HostSplitM
    {
    }
}
