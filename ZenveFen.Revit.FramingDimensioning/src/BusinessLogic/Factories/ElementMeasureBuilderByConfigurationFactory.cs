/*
 * Creates, for one measure configuration, a factory that turns a set of Revit elements into a
 * SystemMeasurementInfo. The constructor receives repositories of element comparers, filter
 * providers and parameter filters, plus document and view providers. Create hands all of these
 * unchanged, together with the configuration, to a new
 * SystemMeasurementInfoFactoryByConfiguration. Nothing is read from the repositories or providers
 * here.
 */
using System.Collections.Generic;
using ZenveFen.Repository.Repositories.Interfaces;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Model;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.Common.Providers;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories {
    public class ElementMeasureBuilderByConfigurationFactory : IElementMeasureBuilderFactory<MeasureConfiguration> {
        private readonly IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>> _equalityComparerRepository;
        private readonly IGetRepositoryWithMaybe<DisplayModel<IFilterProvider>> _filtersRepository;

        private readonly IGetRepositoryWithCategory<IFilterBy<Element, Parameter, object>>
            _availableParameterFiltersRepository;

        /// <summary>
        /// Providers are stored and passed on, not a Document or View, so reading the current
        /// document and view is left to the factory that gets built.
        /// </summary>
        private readonly IProvider<Document> _docProvider;
        private readonly IProvider<View> _viewProvider;

        public ElementMeasureBuilderByConfigurationFactory(
            IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>> equalityComparerRepository,
            IGetRepositoryWithMaybe<DisplayModel<IFilterProvider>> filtersRepository,
            IGetRepositoryWithCategory<IFilterBy<Element, Parameter, object>> availableParameterFiltersRepository,
            IProvider<Document> docProvider, IProvider<View> viewProvider) {
            _equalityComparerRepository = equalityComparerRepository;
            _filtersRepository = filtersRepository;
            _availableParameterFiltersRepository = availableParameterFiltersRepository;
            _docProvider = docProvider;
            _viewProvider = viewProvider;
        }

        /// <summary>
        /// Every call builds a new factory, so each configuration gets its own instance, while the
        /// repositories and providers are shared by all of them.
        /// </summary>
        public IFactory<SystemMeasurementInfo, IEnumerable<Element>> Create(MeasureConfiguration helper) {
            return new SystemMeasurementInfoFactoryByConfiguration(helper, _equalityComparerRepository,
                _filtersRepository, _availableParameterFiltersRepository, _docProvider, _viewProvider);
        }
    }
}
