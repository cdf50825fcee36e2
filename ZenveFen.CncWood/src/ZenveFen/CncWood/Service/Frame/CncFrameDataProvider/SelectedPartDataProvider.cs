/*
 * Returns one Part taken from the current selection or from a prompt, as a list that is empty when
 * no part is obtained. Its static filter can also be called from elsewhere. The filter accepts
 * elements of the Parts category that either have a host found by PartUtilities.GetPartsHost or
 * pass the non-zero volume check.
 */
using Autodesk.Revit.UI.Selection;

using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.SelectionFilters;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;

using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider
{
    public class SelectedPartDataProvider : ICncFrameDataProvider<Element>
    {
        public List<Element> Provide(DocumentContainer docH)
        {
            List<Element> result = new List<Element>();
            // Provide builds the filter without the distinct check.
            ISelectionFilter selectionFilter = new SelectionFilterWithIFilter(ConstructSelectionFilter(docH, false));
            Element partElement = SelectionUtils.GetElementFromSelectionOrPrompt(docH.Doc, selectionFilter, Ac.Mui.Localization.GetString("messagePleaseSelectPartFramingElement"), true);
            if (partElement != null)
            {
                result.Add(partElement);
            }
            return result;
        }

        public static IFilter<Element> ConstructSelectionFilter(DocumentContainer docH, bool includeDistinctFilter = false)
        {
            CompositeElementOrFilter<Element> orFilter = new CompositeElementOrFilter<Element>();
            ElementsCategoryFilter generalFilter = new ElementsCategoryFilter(new List<int> { (int)BuiltInCategory.OST_Parts });
            ElementPredicateFilter predicateFilter = new ElementPredicateFilter(delegate (Element x)
            {
                // The element is cast with as, so a non-Part element reaches GetPartsHost as null.
                return PartUtilities.GetPartsHost(x as Part) != null;
            });
            ICompositionFilter<Element> andPredicateFilter = new CompositeElementAndFilter<Element>();
            andPredicateFilter.Filters.Add(generalFilter);
            andPredicateFilter.Filters.Add(predicateFilter);

            // When requested, DistinctElementFilter joins only the host branch, so a part that
            // passes the volume branch is still accepted regardless of it.
            if (includeDistinctFilter)
            {
                andPredicateFilter.Filters.Add(new DistinctElementFilter());
            }

            // In the fallback branch, a Parts element that passes the 0.0001 volume check is
            // accepted even if no host is found.
            ICompositionFilter<Element> andCheckVolumeFilter = new CompositeElementAndFilter<Element>();
            IsNonZeroVolumeFilter notZeroVolumeFilter = new IsNonZeroVolumeFilter(0.0001);
            andCheckVolumeFilter.Filters.Add(generalFilter);
            andCheckVolumeFilter.Filters.Add(notZeroVolumeFilter);
            orFilter.Filters.Add(andPredicateFilter);
            orFilter.Filters.Add(andCheckVolumeFilter);
            return orFilter;
        }
    }
}
