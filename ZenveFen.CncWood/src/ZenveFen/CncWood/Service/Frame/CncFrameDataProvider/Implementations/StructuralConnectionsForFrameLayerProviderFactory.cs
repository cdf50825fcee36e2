/*
 * Builds an element provider that yields structural connections from
 * StructuralConnectionsProvider, filtered by one AND composite. That composite requires non-zero
 * volume, no dovetail, the structural material Core.Material, and a host-id check against the ids
 * of the layer's own elements. The composite is wrapped in a multi-composite filter before it is
 * handed to the provider.
 */
using Autodesk.Revit.DB;

using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Implementations.Elements;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Filters;
using ZenveFen.Repository.Data.Factory.Interfaces;

using ZenveFen.CncWood.Service.Frame.LayeredFrame;

using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.CncWood.Service.Frame.CncFrameDataProvider.Implementations
{
    public class StructuralConnectionsForFrameLayerProviderFactory : IFactory<IValueProvider<Document, List<Element>>, FrameLayerM>
    {
        public IValueProvider<Document, List<Element>> Construct(FrameLayerM helper)
        {
            // Null layer elements and those with an invalid id are dropped; a null helper or null
            // LayerElements gives an empty id list instead of throwing.
            List<int> excludedHostedEelementsIds = helper?.LayerElements?.Where(x => x != null && x.Id != ElementId.InvalidElementId).Select(x => x.Id.IntegerValue)?.ToList() ?? new List<int> { };
            IFilter<Element> filterable = new FamilyInstanceHostIdFilter(excludedHostedEelementsIds);
            ICompositionFilter<Element> composition = new CompositeElementAndFilter<Element>();
            composition.Filters.AddRange(ConstructMainStructuralConnectionsFilter());
            composition.Filters.Add(filterable);

            IMultiCompositionFilter<Element> totalFilter = new MultiCompositeElementFilter();
            totalFilter.Filters.Add(composition);

            return new ElementsProviderWithFiler(new StructuralConnectionsProvider(), totalFilter);
        }

        public static List<IFilter<Element>> ConstructMainStructuralConnectionsFilter()
        {
            // A new list is made on each call, so a caller can add to it without affecting other
            // callers.
            return new List<IFilter<Element>>
            {
                new IsNonZeroVolumeFilter(0.0001),
                new IsNotDovtail(),
                new FamilyInstanceStructuralMaterialFilter(Core.Material)
            };
        }
    }
}
