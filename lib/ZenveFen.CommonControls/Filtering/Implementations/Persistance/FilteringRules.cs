namespace ZenveFen.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// The filters that elements pass or fail, stored with a configuration.
    /// </summary>
    public class FilteringRules
    {
    }
}
