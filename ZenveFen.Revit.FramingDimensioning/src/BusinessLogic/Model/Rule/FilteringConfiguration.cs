/*
 * Holds one filter rule's settings: what to filter by, the filter, criteria text and a boolean
 * operation; the constructor calls Initialize so FilterBy, Filter and FilterCriteria start
 * non-null.
 */
using ZenveFen.Common.Filtering.Model;
using ZenveFen.Common.Model;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class FilteringConfiguration
    {
        public FilteringConfiguration()
        {
            Initialize();
        }


        public DisplayModel FilterBy { get; set; }
        public DisplayModel Filter { get; set; }
        public string FilterCriteriaApi { get; set; }
        public string FilterCriteria { get; set; }
        public FilterBooleanOperation BooleanOperation { get; set; }

        /// <summary>
        /// Public, so callers can reset the object; it replaces FilterBy and Filter with new empty
        /// DisplayModel instances and clears FilterCriteria, but leaves FilterCriteriaApi and
        /// BooleanOperation unchanged.
        /// </summary>
        public void Initialize()
        {
            FilterBy = new DisplayModel();
            Filter = new DisplayModel();
            FilterCriteria = string.Empty;
        }

    }


}
