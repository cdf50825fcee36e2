/*
 * Builds the filters users can apply to framing elements. It reads parameter-based filters from
 * the structural framing and column categories, limited by a composite element filter built around
 * the girder side-beam material filter, with an optional distinct-element filter ahead of it.
 */
using System.Collections.Generic;
using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Providers;
using ZenveFen.BimCore.Services.ElementFilterProviders;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.ElementFiltering
{
    public class FramingAvailableFiltersCollector
    {
        /// <summary>
        /// The provider works from the given document and a category filter for non-type elements,
        /// and it receives the composite filter below as its element restriction.
        /// </summary>
        public static List<IFilterBy<Element, Parameter, object>> CollectFrameElementAvailableFilters(DocumentContainer docH, bool includeDistinctFilter)
        {
            AvailableFiltersByParamInfoFromCategoriesProvider chrFramingTileAvailableFiltersProvider =
                new AvailableFiltersByParamInfoFromCategoriesProvider(
                    docH, new CategoryNotTypeElementsFilterProvider(false), ConstructCncWoodBeamsFilter(includeDistinctFilter));

            List<IFilterBy<Element, Parameter, object>> lt =
                chrFramingTileAvailableFiltersProvider.Provide(new List<BuiltInCategory>() {BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_Columns});

            return lt;
        }

        /// <summary>
        /// Nests an AND composite inside a multi-composite. Elements must pass the material filter
        /// and, when includeDistinctFilter is set, the distinct filter as well.
        /// </summary>
        public static IFilter<Element> ConstructCncWoodBeamsFilter(bool includeDistinctFilter)
        {
            IFilter<Element> frameUniFilter =
                GirderSideBeamsProvider.GetStrMaterialFilter();
            ICompositionFilter<Element> frameFilts = new CompositeElementAndFilter<Element>();
            
            // When requested, the distinct filter is added before the material filter in the AND
            // list.
            if (includeDistinctFilter)
            {
                frameFilts.Filters.Add(new DistinctElementFilter());
            }

            frameFilts.Filters.Add(frameUniFilter);

            // The returned multi-composite holds exactly one child, the AND composite.
            IMultiCompositionFilter<Element> element = new MultiCompositeElementFilter();
            element.Filters.Add(frameFilts);
            return element;
        }
    }
}
