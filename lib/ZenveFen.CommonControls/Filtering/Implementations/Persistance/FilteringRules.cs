using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;

namespace ZenveFen.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// The filters that elements pass or fail, stored with a configuration: three rules, one per
    /// filter of the filtering window, none set at first. XmlSerializer goes through SavedFilters,
    /// which replaces the list, so a list read back holds just the saved rules.
    /// </summary>
    public class FilteringRules : IFilters
    {
        [XmlArray("Filters")]
        public PersistedFilterWithBooleanOperation[] SavedFilters { get { return Filters.ToArray(); } set { Filters = value.ToList(); } }

        [XmlIgnore]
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
