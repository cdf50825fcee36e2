/*
 * Turns one MeasureDetails into up to three MeasureInfo objects, yielded lazily in the order
 * horizontal, vertical, length, each only when that direction's Measure flag is set. Build first
 * stores a new front-in-view feature for the view in a field. It then makes one direction factory
 * per axis and a size factory, and the local getMeasureInfo combines a join strategy, a measuring
 * strategy and an element grouping comparer. The grouping comparer is rebuilt for every yielded
 * item through GetElementGroupingStrategy and GetElementGroup. These resolve repository entries
 * and pass each one to the shared feature through InitIfNeeded, so they depend on Build having set
 * that field first.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Repository.Repositories.Interfaces;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Autodesk.Revit.UI;
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality;
using ZenveFen.Revit.FramingDimensioning.Common.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;
using ZenveFen.Geometry.Extensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Builders
{
    /// <summary>
    /// Узнает нужно ли замерять данное направление и в зависимости от этого создает измерение.
    /// </summary>
    public class MeasureInfoBuilderByMeasureDetails
    {
        /// <summary>
        /// Replaced on each enumeration of Build for the current view; GetElementGroup calls
        /// InitIfNeeded on it, so it must be set before any grouping comparer is built.
        /// </summary>
        private ElementIsFrontInViewSmartDimensionsFeature _elementIsFrontInViewSmartDimensionsFeature;
        private readonly IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>> _elementGroupRepository;

        public MeasureInfoBuilderByMeasureDetails(IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>> elementGroupRepository)
        {
            _elementGroupRepository = elementGroupRepository;
        }

        public System.Collections.Generic.IEnumerable<MeasureInfo> Build(MeasureDetails measureDetails, View view, MeasureRule rule, System.Collections.Generic.IEnumerable<DisplayModel> groupingModels, Plane levelPlane, XYZ rightDirection, XYZ upDirection, XYZ xDirectionByView, XYZ yDirectionByView, Line xByView, Line yByView)
        {
            // Build is an iterator, so this runs only when the result is enumerated, and
            // enumerating it again creates a new feature.
            _elementIsFrontInViewSmartDimensionsFeature = new ElementIsFrontInViewSmartDimensionsFeature(view);

            MeasurementJoinStrategyFactory joinStrategyBuilder = new MeasurementJoinStrategyFactory();
            var isSection = measureDetails.ViewType == ElementViewType.Section;

            // The plane and vertical flag choose the join strategy, and the factory makes the
            // measuring strategy from the same details. A fresh grouping comparer is built on
            // every call, so repository lookups repeat for each yielded item.
            MeasureInfo getMeasureInfo(MeasurementDetails details, IFactory<ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.IMeasurementStrategy, MeasurementDetails> factory, Plane plane, bool isVertical)
            {
                var joinStrategy = joinStrategyBuilder.StandardJoinByDetails(details, plane, isVertical);
                var strategy = factory.Create(details);
                return new MeasureInfo(details, strategy, joinStrategy, GetElementGroupingStrategy(groupingModels, _elementGroupRepository), measureDetails.ViewType, view);
            }

            // The two direction factories differ only in the order of the view directions and in
            // the view line: horizontal passes the y-direction first with xByView, vertical passes
            // the x-direction first with yByView.
            var horizontalMeasureStrategyFactory = new ByDirectionMeasurementStrategyFactory(view, rightDirection, upDirection, yDirectionByView, xDirectionByView, xByView, isSection);
            var verticalMeasureStrategyFactory = new ByDirectionMeasurementStrategyFactory(view, rightDirection, upDirection, xDirectionByView, yDirectionByView, yByView, isSection);
            var sizeMeasureStrategyFactory = new SizeMeasurementStrategyFactory(rule, rightDirection, upDirection);

            // Замеры
            if (measureDetails.HorizontalDetails.Measure)
            {
                yield return getMeasureInfo(measureDetails.HorizontalDetails, horizontalMeasureStrategyFactory, levelPlane, false);
            }

            if (measureDetails.VerticalDetails.Measure)
            {
                yield return getMeasureInfo(measureDetails.VerticalDetails, verticalMeasureStrategyFactory, levelPlane, true);
            }

            if (measureDetails.LengthDetails.Measure)
            {
                // Length is joined as vertical when the view's right direction is parallel to the
                // level plane's Y axis, and as horizontal otherwise.
                yield return getMeasureInfo(measureDetails.LengthDetails, sizeMeasureStrategyFactory, levelPlane, rightDirection.IsParallel(levelPlane.YVec));
            }
        }

        /// <summary>
        /// Получает стратегию группировки элемента.
        /// 
        /// Объединяет все стратегии группировки и возвращает только те, у которых ключ не 0
        /// </summary>
        /// <param name="models">Модели с ключами, которые определяют тип группировки</param>
        /// <returns>Стратегия группировки</returns>
        private IEqualityComparer<Element> GetElementGroupingStrategy(System.Collections.Generic.IEnumerable<DisplayModel> models, IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>> repository)
        {
            // Models with Id "0" are skipped, and ids that resolve to no comparer are dropped; for
            // example ids "0", "5" and an unresolved "7" leave only the comparer for "5".
            var strategies = models.Where(m => m.Id != "0").Select(m => GetElementGroup(repository, m.Id, m.Name)).Where(v => v != null).ToList();
            // When nothing is left, an empty comparer is added so the composite is never built
            // from an empty list.
            if (strategies.Count == 0)
            {
                strategies.Add(new ElementEmptyEqualityComparer());
            }
            return new AndCompositeEqualityComparer<Element>(strategies);
        }

        private IEqualityComparer<Element> GetElementGroup(IGetRepositoryWithCategory<DisplayModel<ElementComparerModel>> repository, string id, string name)
        {
            // Looks up by id first; when that result's Value is null, takes the first entry whose
            // Name matches ignoring case in the invariant culture.
            var elementGroup = repository.Get(id).Value;
            if (elementGroup is null)
            {
                elementGroup = repository.Get().FirstOrDefault(v => v.Name.Equals(name, System.StringComparison.InvariantCultureIgnoreCase));
            }
            // Runs even when neither lookup found an entry, so InitIfNeeded can receive null; the
            // resulting null comparer is then dropped by GetElementGroupingStrategy.
            _elementIsFrontInViewSmartDimensionsFeature.InitIfNeeded(elementGroup);
            return elementGroup?.Value.ElementComparer;
        }
    }
}
