/*
 * Holds the shared settings of a measure rule: element filtering, inclusion and grouping
 * configurations, the dimension type and two flags. Filters is built lazily. The first read with
 * no value converts the older FilteringConfig into a TypesFilter and caches it, while an assigned
 * value is returned as it is.
 */
using ZenveFen.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using ZenveFen.Common.Model;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class CommonMeasureDetails
    {
        /// <summary>
        /// Cache for Filters; while it is null, the next read migrates FilteringConfig again.
        /// </summary>
        private TypesFilter _filters;
        
        public FilterElementsConfiguration FilterElementsConfig { get; set; } = new FilterElementsConfiguration();
        public IncludeToMeasureSettings IncludeToMeasureSettings { get; set; } = new IncludeToMeasureSettings();

        /// <summary>
        /// IncludeElements defaults to All, while IncludeIntoTotal, JoinMeasures and
        /// SectionViewAdditionalFilter keep their type defaults.
        /// </summary>
        public CommonMeasureDetails()
        {
            this.FilteringConfig = new FilteringConfiguration();
            this.GroupingConfig = new GroupingConfiguration();
            this.IncludeElements = IncludeElementsForMeasure.All;
            this.DimensionType = new DisplayModel();
            this.FilterElementsConfig = new FilterElementsConfiguration();
        }

        public FilteringConfiguration FilteringConfig { get; set; }
        public GroupingConfiguration GroupingConfig { get; set; }
        public IncludeElementsForMeasure IncludeElements { get; set; }
        public MeasureFrontBackElements SectionViewAdditionalFilter { get; set; }
        public DisplayModel DimensionType { get; set; }
        public bool IncludeIntoTotal { get; set; }
        public bool JoinMeasures { get; set; }

        public TypesFilter Filters
        {
            get
            {
                if (this._filters == null)
                {
                    this._filters = this.Migrate(this.FilteringConfig);
                }
                return this._filters;
            }
            set => this._filters = value;
        }

        /// <summary>
        /// Converts the older configuration into a new TypesFilter by writing into its first entry,
        /// so the TypesFilter constructor must provide at least one entry. A null config yields the
        /// TypesFilter as constructed. FilterBy must be non-null, since its Id is read directly.
        /// </summary>
        private TypesFilter Migrate(FilteringConfiguration filteringConfig)
        {
            var filters = new TypesFilter();
            if (filteringConfig != null)
            {
                var filter = filters.Filters[0];
                // Ids "1" to "12" each select a fixed negative number stored as its text; for
                // example, "3" stores the text of -1010103. Any other id falls through to the
                // name.
                switch (filteringConfig.FilterBy.Id)
                {
                    case "1":
                        filter.FilterByGuid = (-1002500).ToString();
                        break;
                    case "2":
                        filter.FilterByGuid = (-1002501).ToString();
                        break;
                    case "3":
                        filter.FilterByGuid = (-1010103).ToString();
                        break;
                    case "4":
                        filter.FilterByGuid = (-1140422).ToString();
                        break;
                    case "5":
                        filter.FilterByGuid = (-1010109).ToString();
                        break;
                    case "6":
                        filter.FilterByGuid = (-1010105).ToString();
                        break;
                    case "7":
                        filter.FilterByGuid = (-1001405).ToString();
                        break;
                    case "8":
                        filter.FilterByGuid = (-1001205).ToString();
                        break;
                    case "9":
                        filter.FilterByGuid = (-1010108).ToString();
                        break;
                    case "10":
                        filter.FilterByGuid = (-1010104).ToString();
                        break;
                    case "11":
                        filter.FilterByGuid = (-1002051).ToString();
                        break;
                    case "12":
                        filter.FilterByGuid = (-1002050).ToString();
                        break;
                    default:
                        // A blank name or "None" leaves FilterByGuid at whatever value the new
                        // filter already holds.
                        if (!string.IsNullOrWhiteSpace(filteringConfig.FilterBy.Name) &&
                            filteringConfig.FilterBy.Name != "None")
                        {
                            filter.FilterByGuid = filteringConfig.FilterBy.Name;
                        }
                        break;
                }
                // Every migrated filter compares by string equality, through that comparer's Guid,
                // against the old FilterCriteria.
                filter.FilterCriteriaGuid = new IsStringEqual<Element, Parameter>().Guid;
                filter.Criteria = filteringConfig.FilterCriteria;
            }
            return filters;
        }
    }
}
