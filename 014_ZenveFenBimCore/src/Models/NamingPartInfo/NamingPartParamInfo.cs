namespace ZenveFen.BimCore.Models.NamingPartInfo
{
    /// <summary>
    /// A parameter that a part of a name is taken from.
    /// </summary>
    public class NamingPartParamInfo
    {
    }
}
