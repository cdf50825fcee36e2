using System.Collections.Generic;

namespace ZenveFen.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// Stored filtering rules: one rule per filter of the filtering window.
    /// </summary>
    public interface IFilters
    {
        List<PersistedFilterWithBooleanOperation> Filters { get; set; }
    }
}
