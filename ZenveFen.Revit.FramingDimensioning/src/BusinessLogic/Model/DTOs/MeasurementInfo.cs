/*
 * Bundles what one rule needs to dimension a set of elements: the measurables and the whole system
 * they belong to, the strategies for measuring and joining, an element comparer, the dimension
 * type and text-note settings, the sides on which to place dimensions, and a set of behaviour
 * flags. The constructor sets all of these and starts Measurements as an empty list. Most inputs
 * have private setters, while the rule id, view position, measurement list and several flags and
 * settings stay writable afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using ZenveFen.WorkshopDrawings.TextNote;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class MeasurementInfo
    {
        public MeasurementInfo(
            IEnumerable<ElementWithFaceMeasure> measurables,
            ElementMeasureBase wholeSystem,
            IMeasurementStrategy measurementStrategy,
            IMeasurementJoinStrategy measurementJoinStrategy,
            IEqualityComparer<Element> elementEqualityComparer,
            DimensionType dimensionType,
            TextNoteText textNoteText,
            MainTextNoteSettings mainTextNoteSettings,
            HorizontalDirection horizontalSide,
            VerticalDirection verticalSide,
            bool joinMeasures,
            bool includeToTotals,
            ElementViewType elementPositionInView,
            bool onlyMeasureTwoReferencesClosestToStartEnd,
            bool dontAddReferencesFromTotalMeasurements,
            IncludeToMeasureSettings includeToMeasureSettings,
            string ruleUid)
        {
            // ToList copies the sequence once, so later changes to the caller's source are not
            // seen here and a lazy query is not run again; a null argument makes ToList throw.
            Measurables = measurables.ToList();
            WholeSystem = wholeSystem;
            DimensionType = dimensionType;
            TextNoteText = textNoteText;
            MainTextNoteSettings = mainTextNoteSettings;
            HorizontalSide = horizontalSide;
            VerticalSide = verticalSide;
            MeasurementStrategy = measurementStrategy;
            MeasurementJoinStrategy = measurementJoinStrategy;
            ElementEqualityComparer = elementEqualityComparer;
            JoinMeasures = joinMeasures;
            IncludeToTotals = includeToTotals;
            ElementPositionInView = elementPositionInView;
            OnlyMeasureTwoReferencesClosestToStartEnd = onlyMeasureTwoReferencesClosestToStartEnd;
            DontAddReferencesFromTotalMeasurements = dontAddReferencesFromTotalMeasurements;
            IncludeToMeasureSettings = includeToMeasureSettings;
            // Each instance gets its own new empty list, so results are shared between infos only
            // if the property is reassigned.
            Measurements = new List<Measurement>();
            RuleUid = ruleUid;
        }

        public string RuleUid { get; set; }

        public ElementViewType ElementPositionInView { get; set; }

        public List<Measurement> Measurements { get; set; }

        public string DimensionTypeId { get; private set; }

        public List<ElementWithFaceMeasure> Measurables { get; private set; }

        public ElementMeasureBase WholeSystem { get; private set; }

        public DimensionType DimensionType { get; private set; }

        public TextNoteText TextNoteText { get; private set; }

        public MainTextNoteSettings MainTextNoteSettings { get; private set; }

        public HorizontalDirection HorizontalSide { get; private set; }

        public VerticalDirection VerticalSide { get; private set; }

        public IMeasurementStrategy MeasurementStrategy { get; private set; }

        public IMeasurementJoinStrategy MeasurementJoinStrategy { get; private set; }

        public IEqualityComparer<Element> ElementEqualityComparer { get; private set; }

        public bool JoinMeasures { get; private set; }

        /// <summary>
        /// The constructor does not set this, so it stays false until it is assigned.
        /// </summary>
        public bool JoinMeasuresBetweenSameRuleDifferentTabs { get; set; }

        public bool IncludeToTotals { get; private set; }

        public IncludeToMeasureSettings IncludeToMeasureSettings { get; set; }

        public bool OnlyMeasureTwoReferencesClosestToStartEnd { get; set; }

        public bool DontAddReferencesFromTotalMeasurements { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until it is assigned.
        /// </summary>
        public JoinMeasurementsBetweenSameRuleTabsInfo JoinBetweenSameRuleTabsInfo { get; set; }
    }
}
