using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;

namespace ZenveFen.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// The stored rules that filter element types: three rules, none set at first. They read as
    /// first, then (second, third): each rule joins what follows it by the operation of the next.
    /// </summary>
    public class TypesFilter
    {
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>
        {
            None(), None(), None(),
        };

        private static PersistedFilterWithBooleanOperation None()
        {
            return new PersistedFilterWithBooleanOperation { FilterByGuid = new EmptyFilterBy<Element, Parameter>().Guid };
        }
    }
}
