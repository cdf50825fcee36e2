/*
 * Keeps the measured elements whose underlying Revit element passes the types filter instance,
 * checking each item's Element. The result is lazy and is evaluated again on each enumeration.
 */
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.Common.Searching
{
    public class SearcherByFilter : ISearcher<ElementWithFaceMeasure>
    {
        private TypesFilterInstance _filter;

        public SearcherByFilter(TypesFilterInstance filter)
        {
            _filter = filter;
        }

        public IEnumerable<ElementWithFaceMeasure> Search(IEnumerable<ElementWithFaceMeasure> items)
        {
            return items.Where(x => _filter.AllowElement(x.Element));
        }
    }
}
