using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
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
        [XmlIgnore]
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>
        {
            None(), None(), None(),
        };

        /// <summary>The rules as a file holds them: read back, they take the place of the three unset ones.</summary>
        [XmlArray("Filters")]
        public PersistedFilterWithBooleanOperation[] FiltersInFile { get => Filters?.ToArray(); set => Filters = value?.ToList(); }

        private static PersistedFilterWithBooleanOperation None()
        {
            return new PersistedFilterWithBooleanOperation { FilterByGuid = new EmptyFilterBy<Element, Parameter>().Guid };
        }
    }
}
