using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes.ByUsage
{
    /// <summary>
    /// A types filter with a test of its own that the types must pass too (e.g. FilterByUsage's),
    /// and the postfix that tells its types list apart. The stored rules are those of the filter it
    /// wraps, shared with it.
    /// </summary>
    public class TypesFilterWithAdditionalFilter : TypesFilter
    {
        public TypesFilterWithAdditionalFilter(TypesFilter typesFilter, Predicate<Element> additionalFilter, string uidPostfix)
        {
            if (typesFilter != null)
            {
                Filters = typesFilter.Filters;
            }
            AdditionalFilter = additionalFilter;
            UidPostfix = uidPostfix;
        }

        [XmlIgnore]
        public Predicate<Element> AdditionalFilter { get; }

        [XmlIgnore]
        public string UidPostfix { get; }
    }
}
