/*
 * Builds a SystemMeasurementInfo for a set of Revit elements from a MeasureConfiguration. The
 * constructors store the repositories and providers, and Initialize creates the helpers that do
 * not depend on the view. Each Create call first reads the current view's axes into shared fields,
 * then groups the elements by category and runs every applicable rule. A rule filters its
 * elements, turns them into face measures, groups them by view type and direction, and asks the
 * builder for measurement infos. These infos are joined across tabs and combined with the
 * total-dimension settings into the result.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories
{

	#region Namespaces

	using ZenveFen.Common.Filtering.Implementations.Filters;
	using ZenveFen.Common.Filtering.Interfaces;
	using ZenveFen.Common.Model;
	using ZenveFen.Common.ValueProviders.Interfaces;
	using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
	using ZenveFen.Geometry;
	using ZenveFen.Geometry.Comparers;
	using ZenveFen.Geometry.Extensions;
	using ZenveFen.Repository.Repositories.Interfaces;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Builders;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.PartOpening;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.DimeniosnTypeProviders;
	using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Searchers.ElementFilters;
	using ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality;
	using ZenveFen.Revit.FramingDimensioning.Common.Factories;
	using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs;
	using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels;
	using ZenveFen.Revit.FramingDimensioning.Common.Providers;
	using ZenveFen.Revit.FramingDimensioning.Common.Searching;
	using ZenveFen.Revit.FramingDimensioning.Common.Searching.Filters;
	using ZenveFen.Revit.FramingDimensioning.DataAccess.Repositories;
	using Autodesk.Revit.DB;

	using System;
	using System.Collections.Generic;
	using System.Linq;

	#endregion Namespaces

	/// <summary>
	/// Фабрика <see cref="SystemMeasurementInfo"/> по объекту <see cref="MeasureConfiguration"/>.
	/// </summary>
	public class SystemMeasurementInfoFactoryByConfiguration : IFactory<SystemMeasurementInfo, IEnumerable<Element>> {
	#region Fields-and-Properties

		/// <summary>
		/// Fixed at construction; every Create call works from this configuration.
		/// </summary>
		private MeasureConfiguration							_configuration;

		/// <summary>
		/// Reset from the view on each Create call; the helper methods read these axes, so they are
		/// only valid after InitalizeByView has run.
		/// </summary>
		private XYZ												_rightDirection;
		private XYZ												_upDirection;
		private XYZ												_viewDirection;
		private IProvider<View>									_viewProvider;
		/// <summary>
		/// Maps a projected element direction to its view type. Keys are compared with a
		/// parallel-vector comparer, so the lookup does not require an exact vector match.
		/// </summary>
		private Dictionary<XYZ, ElementViewType>				_elementViewTypeDirection;
		private ElementDirectionProvider						_directionProvider;
		/// <summary>
		/// Chooses the element-measure filter for a rule's IncludeElements setting; built once in
		/// Initialize.
		/// </summary>
		private Dictionary<IncludeElementsForMeasure,
			IFilter<ElementWithFaceMeasure>>					_elementMeasuresToIncludeMap;
		private IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>>
																_equalityComparerRepository;

	    private MeasureInfoBuilderByMeasureDetails				_measureInfoBuilder;
		private IGetRepositoryWithMaybe<DisplayModel<IFilterProvider>>
																_filtersRepository;
		private IGetRepositoryWithCategory<IFilterBy<Element, Parameter, Object>>
																_availableParameterFiltersRepository;
		private IProvider<Document>								_docProvider;
		private Options											_facesGetOptions;

		private Plane											_viewPlane;

		private IEqualityComparer<XYZ>							_pointEqualityComparer;
		private IEqualityComparer<XYZ>							_parallelEqualityComparer;

		private IValueProvider<string, DimensionType>			_dimensionTypeProvider;

	#endregion Fields-and-Properties

	#region Constructors

		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		/// <param name="configuration"></param>
		/// <param name="docProvider"></param>
		/// <param name="viewProvider"></param>
		/// <param name="parametersProvider"></param>
		public SystemMeasurementInfoFactoryByConfiguration(MeasureConfiguration configuration,
														   IProvider<Document> docProvider,
														   IProvider<View> viewProvider,
														   ISmartDimensionsAvailableParameterFilters parametersProvider)
			: this(configuration,
				   new MeasureGroupRepository(parametersProvider),
				   new FiltersRepository(),
				   new AvailableParameterFiltersRepository(parametersProvider, docProvider.Provide()),
				   docProvider,
				   viewProvider) {
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="configuration"></param>
		/// <param name="equalityComparerRepository"></param>
		/// <param name="filtersRepository"></param>
		/// <param name="availableParameterFiltersRepository"></param>
		/// <param name="docProvider"></param>
		/// <param name="viewProvider"></param>
		public SystemMeasurementInfoFactoryByConfiguration(MeasureConfiguration configuration,
														   IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>> equalityComparerRepository,
														   IGetRepositoryWithMaybe<DisplayModel<IFilterProvider>> filtersRepository,
														   IGetRepositoryWithCategory<IFilterBy<Element, Parameter, Object>> availableParameterFiltersRepository,
														   IProvider<Document> docProvider,
														   IProvider<View> viewProvider) {
			// Every field that Initialize reads must be assigned before the call below, because it
			// builds the builder, the dimension type provider and the include filters from them.
			_configuration = configuration;
			this._viewProvider = viewProvider;
			this._equalityComparerRepository = equalityComparerRepository;
			this._filtersRepository = filtersRepository;
			this._availableParameterFiltersRepository = availableParameterFiltersRepository;
			this._docProvider = docProvider;
			Initialize();
		}

	#endregion Constructors

	#region IFactory<SystemMeasurementInfo, IEnumerable<Element>> members

		/// <summary>
		/// Creates a new CachedFactory over ElementMeasureFactory for each call, keyed by the
		/// element's integer id, so nothing is shared between calls.
		/// </summary>
		public SystemMeasurementInfo Create(IEnumerable<Element> helper) {
			return CreateSystemMeasureInfosByConfig(_configuration,
													helper,
													new CachedFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper>(new ElementMeasureFactory(), h => h.Instance.Id.IntegerValue));
		}

	#endregion IFactory<SystemMeasurementInfo, IEnumerable<Element>> members

	#region Public-and-private-methods

		/// <summary>
		/// создание <see cref="SystemMeasurementInfo"/> по параметрам измерения <see cref="MeasureConfiguration"/>.
		/// </summary>
		/// <param name="measureConfiguration">конфигурация измерения</param>
		/// <param name="elements">весь набор элементов</param>
		/// <param name="elementMeasureProvider">провайдер для <see cref="ElementWithFaceMeasure"/></param>
		/// <returns></returns>
		private SystemMeasurementInfo CreateSystemMeasureInfosByConfig(MeasureConfiguration measureConfiguration,
																	   IEnumerable<Element> elements,
																	   IFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper> elementMeasureProvider) {
			// Must run first: GetMeasureElements, GroupElementsByView and the direction helpers
			// all read the view axes and plane set here, and the view is fetched again on every
			// call.
			InitalizeByView(_viewProvider.Provide());
			var rules = measureConfiguration
							.GetRules();

			// Rules with category -1 are left out of the grouping comparer; such rules can still
			// pick a group below through their GroupId.
			IEqualityComparer<ElementGroupingModel> eqCmpr = new ElementGroupingByMeasureConfig(from r in rules
																								where r.Category != -1
						 														  		    		select r.Category);
			var elementGroups = elements.GroupBy(e => new ElementGroupingModel(e, e.Category.Id.IntegerValue),
								 				 eqCmpr)
										.ToList();

			// True when at least one rule asks to go into the total. In that case only the flagged
			// rules feed the total measurables.
			bool includeTotalIntoOverall = rules.Any(r => r.CommonDetails.IncludeIntoTotal);
			bool groupsInCorrectOrder = true;

			List<MeasurementInfo> resMeasureInfos = new List<MeasurementInfo>();
			List<ElementMeasureBase> totalMeasurables = new List<ElementMeasureBase>();
			// Skips any rule that neither measures anything nor contributes to the total.
			foreach (var rule in rules.Where(r => r.HasAnyMeasure() || r.CommonDetails.IncludeIntoTotal)) {
				// Picks the first group whose key matches the rule's category or its GroupId. A
				// rule with no matching group adds nothing.
				var suitableCategoryGroup = elementGroups.FirstOrDefault(g => rule.Category == g.Key.GroupId || rule.GroupId == g.Key.GroupId);
				if (suitableCategoryGroup != null) {
					// Example with rules A and B, neither flagged: A is the first rule that finds
					// a group, so only A's whole system goes into the total. If B were flagged,
					// includeTotalIntoOverall would be true, so only B would go in.
					bool includTotal = rule.CommonDetails.IncludeIntoTotal // для категорий которые мы включили в тотал не важно что там происходит быстрый подход на проверку
										|| !includeTotalIntoOverall && groupsInCorrectOrder; // проверяем сопли только если нам надо и это первая правильно отсортированная группа
					var measureInfos = CreateMeasureInfosByRule(suitableCategoryGroup,
																rule,
																elementMeasureProvider,
																totalMeasurables,
																includTotal);
					// CreateMeasureInfosByRule is an iterator, so ToList is what actually runs it,
					// including its additions to totalMeasurables, before the tab join.
					resMeasureInfos.AddRange(new RuleInterTabJoinDimensionLines(rule)
												.JoinBetweenRuleTabs(measureInfos.ToList()));
					// Cleared after the first rule that found a group, so later unflagged rules do
					// not feed the total.
					groupsInCorrectOrder = false;
				}
			}
			// Dimension types are resolved by id through the provider. The general text note
			// settings come from the first rule, or are null when there are no rules.
			return new SystemMeasurementInfo(totalMeasurables,
											 resMeasureInfos,
											 measureConfiguration.Settings.TotalMeasureDetails.MeasureHorizontalTotal,
											 measureConfiguration.Settings.TotalMeasureDetails.MeasureVerticalTotal,
											 measureConfiguration.Settings.TotalMeasureDetails.MeasureDiagonalTotal,
											 _dimensionTypeProvider.Provide(measureConfiguration.Settings.TotalMeasureDetails.VerticalDimensionType.Id),
											 _dimensionTypeProvider.Provide(measureConfiguration.Settings.TotalMeasureDetails.HorizontalDimensionType.Id),
											 _dimensionTypeProvider.Provide(measureConfiguration.Settings.TotalMeasureDetails.DiagonalDimensionType.Id),
											 null,
											 null,
											 measureConfiguration.Settings.TotalMeasureDetails.VerticalTextNote,
											 measureConfiguration.Settings.TotalMeasureDetails.HorizontalTextNote,
											 rules.Select(r => r.GeneralTextNoteSettings)
												  .FirstOrDefault(),
											 measureConfiguration.Settings.TotalMeasureDetails.VerticalTotalDimensionSide,
											 measureConfiguration.Settings.TotalMeasureDetails.HorizontalTotalDimensionSide );
		}

		/// <summary>
		/// Создание коллекции <see cref="MeasurementInfo"/> по правилу <see cref="MeasureRule"/> и коллекции <see cref="Element"/>.
		/// </summary>
		/// <param name="elements"></param>
		/// <param name="rule"></param>
		/// <param name="elementMeasureProvider"></param>
		/// <param name="totalMeasurables"></param>
		/// <param name="includeTotal"></param>
		/// <returns></returns>
		private IEnumerable<MeasurementInfo> CreateMeasureInfosByRule(IEnumerable<Element> elements,
																	  MeasureRule rule,
																	  IFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper> elementMeasureProvider,
																	  ICollection<ElementMeasureBase> totalMeasurables,
																	  bool includeTotal) {
			// Looks up the filter by the rule's IncludeElements value; the indexer throws
			// KeyNotFoundException for a value not in the map.
			Searcher<ElementWithFaceMeasure> elementMeasureFilter = new Searcher<ElementWithFaceMeasure>(_elementMeasuresToIncludeMap[rule.CommonDetails.IncludeElements]);
			// The pipeline applies the material filter, then the front/back filter, then builds
			// face measures on the view plane, and finally applies the include filter.
			var measureElements = elementMeasureFilter.Search(GetMeasureElements(ApplyAdditionalFilters(elements, rule, _viewProvider.Provide()), elementMeasureProvider, _viewPlane))
													  .ToList();

			// For part-opening rules, only the faces belonging to opening loops are kept.
			if (rule.IsPartOpenings()) {
				measureElements = new PartOpeningHelper().LeaveOnlyOpeningLoopFaceReferences(measureElements);
			}
			// Returns before the system is created, so an empty rule adds nothing to the total
			// measurables either.
			if (measureElements.Count == 0) {
				yield break;
			}

			var additionalDimensionValuesSearcher = CreateSearcherByMeasureRule(rule);

			// The whole system covers every measured element of the rule and uses the view's right
			// and up axes, not each element's own axes.
			var wholeSystem = new ElementsSystemMeasure(measureElements, _rightDirection, _upDirection);
			if (includeTotal) {
				// This side effect happens only when the iterator is enumerated.
				totalMeasurables.Add(wholeSystem);
			}
			// Rules that only feed the total stop here, after their system has been added.
			if (!rule.HasAnyMeasure()) {
				yield break;
			}
			// Prefers a dimension line parallel to the view axis; when none exists, falls back to
			// the system's length or width curve.
			Line lengthLine = wholeSystem.ParallelDimensionLineToDirection(_rightDirection) ?? wholeSystem.LengthCurve;
			Line widthLine = wholeSystem.ParallelDimensionLineToDirection(_upDirection) ?? wholeSystem.WidthCurve;

			var ruleGroupingModels = rule.CommonDetails
										 .GroupingConfig
										 .DimensionGroups
										 .Select(s => s.SelectedModel);

			var dimensionTypeProviderByMeasureDetails = new DimensionTypeProviderByDetails(rule, _dimensionTypeProvider);

			// Uses two levels of grouping: first by view type (section, horizontal, vertical or
			// diagonal), then within each type by the element's right direction using the parallel
			// comparer.
			var groupedElementsByLocDir = measureElements.GroupBy(m => GroupElementsByView(m.Element, _viewPlane, _elementViewTypeDirection))
														 .ToDictionary(g => g.Key, g => g.GroupBy(e => e.RightDirection, _parallelEqualityComparer));
			// Measure details whose view type has no elements are skipped, because the dictionary
			// lookup below would otherwise fail.
			foreach (var measureDetails in rule.MeasureDetails.Where(m => groupedElementsByLocDir.ContainsKey(m.ViewType))) {
				var groupedElementsByDir = groupedElementsByLocDir[measureDetails.ViewType];
				foreach (var groupedElementMeasures in groupedElementsByDir) {
					// All members of a group share a parallel right direction, so the first
					// element supplies the directions for the whole group.
					XYZ rightDirectino = groupedElementMeasures.First()
															   .RightDirection;

					XYZ upDirection = groupedElementMeasures.First()
															.UpDirection;

					// ToList creates a new list on each pass, so the detail-level groups added
					// here do not build up across iterations or change the rule-level sequence.
					var ruleGroupingModelsTotal = ruleGroupingModels.ToList();
					ruleGroupingModelsTotal.AddRange(measureDetails.Grouping
																   .DimensionGroups
																   .Select(s => s.SelectedModel));

					// Measures are never joined for diagonal view types, even when the rule asks
					// for it.
					bool joinMeasures = rule.CommonDetails.JoinMeasures
											&& measureDetails.ViewType != ElementViewType.Diagonal;

					// Passes both the group's own directions and the view axes, along with the
					// whole-system length and width lines.
					var measureInfos = _measureInfoBuilder.Build(measureDetails,
																 _viewProvider.Provide(),
																 rule,
																 ruleGroupingModelsTotal,
																 _viewPlane,
																 rightDirectino,
																 upDirection,
																 _rightDirection,
																 _upDirection,
																 lengthLine,
																 widthLine);
									  	
					foreach (var info in measureInfos) {
						// The additional filter searcher runs only on this direction group, while
						// wholeSystem still covers all of the rule's elements.
						yield return new MeasurementInfo(additionalDimensionValuesSearcher.Search(groupedElementMeasures),
														 wholeSystem,
														 info.MeasurementStrategy,
														 info.MeasurementJoinStrategy,
														 info.ElementEqualityComparer,
														 dimensionTypeProviderByMeasureDetails.Provide(info.MeasurementDetails),
														 info.MeasurementDetails.TextNoteText,
														 rule.GeneralTextNoteSettings,
														 info.MeasurementDetails.VerticalDimensionSide,
														 info.MeasurementDetails.HorizontalDimensionSide,
														 joinMeasures,
														 includeTotal,
														 info.ElementPositionInView,
														 info.MeasurementDetails.OnlyMeasureTwoReferencesClosestToStartEnd,
														 info.MeasurementDetails.DontAddReferencesFromTotalMeasurements,
														 rule.CommonDetails.IncludeToMeasureSettings,
														 rule.ID.ToString());
					}
				}
			}
		}

		/// <summary>
		/// The material filter runs first, and the front/back view filter is applied to what
		/// remains.
		/// </summary>
		private IEnumerable<Element> ApplyAdditionalFilters(IEnumerable<Element> elements, MeasureRule rule, View view) 
			=> FilterFrontBackInView(FilterByStrMaterial(elements, rule), rule, view);

		/// <summary>
		/// All passes all elements. OnlyFront keeps the elements in front in the view, and any
		/// other value keeps the rest.
		/// </summary>
		private IEnumerable<Element> FilterFrontBackInView(IEnumerable<Element> elements, MeasureRule rule, View view) {
			// The front-in-view checker is created only when a front/back filter is actually
			// requested.
			if (rule.CommonDetails.SectionViewAdditionalFilter != MeasureFrontBackElements.All) {
				ElementIsFrontInViewSmartDimensionsFeature frontInViewFeature = new ElementIsFrontInViewSmartDimensionsFeature(view);
				if (rule.CommonDetails.SectionViewAdditionalFilter == MeasureFrontBackElements.OnlyFront) {
					return elements.Where(frontInViewFeature.IsElementFrontInView);
				} else {
					return elements.Where(el => !frontInViewFeature.IsElementFrontInView(el));
				}
			}
			return elements;
		}

		/// <summary>
		/// An inactive filter passes every element unchanged.
		/// </summary>
		private IEnumerable<Element> FilterByStrMaterial(IEnumerable<Element> elements, MeasureRule rule) => rule.CommonDetails.FilterElementsConfig.IsFilterActive()
																												? elements.Where(rule.CommonDetails.FilterElementsConfig.PassesFilter)
																												: elements;

		/// <summary>
		/// Builds one face measure per element, in input order. The factory passed in decides
		/// whether a measure is reused for an element id.
		/// </summary>
		private IList<ElementWithFaceMeasure> GetMeasureElements(IEnumerable<Element> elements, IFactory<ElementWithFaceMeasure, ElementMeasureFactoryHelper> elementMeasureFactory, Plane viewPlane) {
			List<ElementWithFaceMeasure> result = new List<ElementWithFaceMeasure>();
			foreach (var element in elements) {
				// Revolved faces are dropped from the outside faces before any measures are built.
				IList<FaceAndTransfom> faces = element.OutsideFaces(_viewProvider.Provide()).Where(f => !(f.Face is RevolvedFace))
																					        .ToList();
				var elementDirection = GetElementDirectionOnPlane(element,viewPlane, _rightDirection);
				// The up direction is the view direction crossed with the element direction. With
				// view direction (0,0,1) and element direction (1,0,0), the result is (0,1,0).
				var helper = new ElementMeasureFactoryHelper(element, e => faces, elementDirection, _viewDirection.CrossProduct(elementDirection));
				var measureElement = elementMeasureFactory.Create(helper);
				result.Add(measureElement);
			}
			return result;
		}

		/// <summary>
		/// When the rule's category is invalid, DefaultMeasureConfigurationFactory supplies the
		/// category used to look up parameter filters.
		/// </summary>
		private ISearcher<ElementWithFaceMeasure> CreateSearcherByMeasureRule(MeasureRule measureRule) 
			=> CreateSearcher(measureRule.CommonDetails.Filters, DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(measureRule));

		/// <summary>
		/// Combines the rule's type filters with the parameter filters available for that category.
		/// </summary>
		private ISearcher<ElementWithFaceMeasure> CreateSearcher(TypesFilter filters, int categoryId) 
			=> new SearcherByFilter(new TypesFilterInstance(filters, _availableParameterFiltersRepository.GetForCatagory(categoryId)));

		/// <summary>
		/// Группировка элементов внутри вью.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="viewPlane"></param>
		/// <param name="elementViewTypeDirection"></param>
		/// <returns></returns>
		private ElementViewType GroupElementsByView(Element e,
													Plane viewPlane,
													IDictionary<XYZ, ElementViewType> elementViewTypeDirection) {
			// Elements with no provided direction count as section elements.
			var elementDirection = GetElementDirectionOnPlane(e, viewPlane);
			if (elementDirection == null) {
				return ElementViewType.Section;
			}
			// Projects a line from the plane origin along the direction, then looks up the type by
			// the projected direction. With right (1,0,0) and up (0,1,0), the direction (0,1,0)
			// maps to Vertical, while (1,1,0) normalized matches no key and stays Diagonal.
			Line startProjectLine = Line.CreateBound(viewPlane.Origin, viewPlane.Origin + elementDirection);
			Line projectionOnViewPlane = viewPlane.Project(startProjectLine,
															projectIfBottom: true);

			ElementViewType elementLocationType = ElementViewType.Diagonal;

			if (elementViewTypeDirection.ContainsKey(projectionOnViewPlane.Direction)) {
				elementLocationType = elementViewTypeDirection[projectionOnViewPlane.Direction];
			}

			return elementLocationType;
		}

		/// <summary>
		/// Returns the element's direction projected onto the view plane, falling back to
		/// defaultDirection.
		/// </summary>
		private XYZ GetElementDirectionOnPlane(Element element, Plane viewPlane, XYZ defaultDirection) {
			var locationCurve = element.GetLocationCurve() as Line;
			// Elements without a straight location line get a line from the origin along their
			// provided direction, or along the default when there is none.
			if (locationCurve == null) {
				var projecteDefaultDirection = GetElementDirectionOnPlane(element, viewPlane) ?? defaultDirection;
				locationCurve = Line.CreateBound(XYZ.Zero, XYZ.Zero + projecteDefaultDirection);
			}
			// A line parallel to the view direction would project to a point, so the default
			// direction is returned in that case. For example, a column running along (0,0,1) in a
			// plan view returns the view's right direction.
			if (!locationCurve.Direction.IsParallel(_viewDirection)) {
				return viewPlane.Project(locationCurve).Direction;
			}
			return defaultDirection;
		}

		/// <summary>
		/// Returns null when the direction provider has none; otherwise returns the projected,
		/// normalized direction.
		/// </summary>
		private XYZ GetElementDirectionOnPlane(Element element, Plane viewPlane) {
			var elementGetDirectionProvider = _directionProvider;
			var elementPlaneDirection = elementGetDirectionProvider.Provide(element);
			if (elementPlaneDirection == null) {
				return elementPlaneDirection;
			}
			// For parts whose direction is not parallel to the view direction, the view's right
			// axis is used instead.
			if (element as Part != null) {
				if (!_viewDirection.IsParallel(elementPlaneDirection)) {
					elementPlaneDirection = _rightDirection;
				}
			}
			var projectDirectionOnView = viewPlane.Project(elementPlaneDirection);
			// A direction along the view normal projects to zero within the comparer's precision;
			// the unprojected direction is then returned instead of normalizing a zero vector.
			if (_pointEqualityComparer.Equals(projectDirectionOnView, XYZ.Zero)) {
				return elementPlaneDirection;
			}
			return projectDirectionOnView.Normalize();
		}

		/// <summary>
		/// Инициализация
		/// </summary>
		private void Initialize() {
			_facesGetOptions = new Options {
				ComputeReferences = true
			};

			// The builder resolves element equality comparers through the repository given to the
			// constructor.
			_measureInfoBuilder = new MeasureInfoBuilderByMeasureDetails(_equalityComparerRepository);


			// Both comparers take the same precision argument, so point and parallel checks use
			// matching tolerances.
			_pointEqualityComparer = new PointEqualityComparer(3);
			_parallelEqualityComparer = new ParallelVectorEqualityComparer(3);
			_dimensionTypeProvider = new DimensionTypeProvider(_docProvider);
			// Intersecting and NotIntersecting use the same view-intersection test, the second
			// through an inverse filter. Each filter holds the view provider and fetches the view
			// itself.
			_elementMeasuresToIncludeMap = new Dictionary<IncludeElementsForMeasure, IFilter<ElementWithFaceMeasure>> {
				{IncludeElementsForMeasure.All, new EmptyFilter<ElementWithFaceMeasure>() },
				{IncludeElementsForMeasure.Intersecting, new ElementsIntersectingViewFilter(_viewProvider) },
				{IncludeElementsForMeasure.NotIntersecting, new InverseFilter<ElementWithFaceMeasure>(new ElementsIntersectingViewFilter(_viewProvider)) },
			};
		}

		/// <summary>
		/// Rebuilds everything that depends on the view. With right (1,0,0) and up (0,1,0), the
		/// view direction is (0,0,1) and the plane passes through the origin.
		/// </summary>
		private void InitalizeByView(View view) {
			_rightDirection = view.RightDirection;
			_upDirection = view.UpDirection;
			_viewDirection = _rightDirection.CrossProduct(_upDirection);
			_viewPlane = PlaneUtils.NewPlane(_rightDirection, _upDirection, XYZ.Zero);
			_directionProvider = new ElementDirectionProvider(_viewDirection);
			// The view direction maps to Section, the right axis to Horizontal and the up axis to
			// Vertical. Keys are compared by parallelism using the point comparer.
			_elementViewTypeDirection = new Dictionary<XYZ, ElementViewType>(new ParallelVectorEqualityComparer(_pointEqualityComparer)) {
				{_viewDirection, ElementViewType.Section},
				{_rightDirection, ElementViewType.Horizontal},
				{_upDirection, ElementViewType.Vertical}
			};
		}

	#endregion Public-and-private-methods
	}
}
