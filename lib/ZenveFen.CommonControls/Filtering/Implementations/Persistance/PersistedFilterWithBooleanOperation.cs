using ZenveFen.Common.Filtering.Model;

namespace ZenveFen.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// A stored filter rule with how it joins the rule before it.
    /// </summary>
    public class PersistedFilterWithBooleanOperation : PersistedFilter
    {
        public FilterBooleanOperation BooleanOperation { get; set; }
    }
}
