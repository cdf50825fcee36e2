/*
 * Builds the dimension-joining behaviour for one measure rule. JoinBetweenRuleTabs tags
 * measurements across the rule's tabs with join info, and the first tab with the join option sets
 * the priority view type. StandardJoinByDetails assembles a composite strategy: either join by
 * side or join all, followed by a unique filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs
{
    public class RuleInterTabJoinDimensionLines
    {
        /// <summary>
        /// JoinBetweenRuleTabs reads this rule's MeasureDetails tabs and ID.
        /// </summary>
        private MeasureRule _rule;

        public RuleInterTabJoinDimensionLines(MeasureRule rule)
        {
            _rule = rule;
        }

        /// Objetivo: Regra que você pode definir quais dimensões serão unidas entre as abas
        /// Comportamento padrão: toda aba irá levar um grupo de dimensões distintas
        /// Exemplo de uso: Reunir as informações de todas as vistas numa única aba
        public List<MeasurementInfo> JoinBetweenRuleTabs(List<MeasurementInfo> singleRuleAllTabsMeasurements)
        {
            try
            {
                // Marking happens only when at least two tabs have the join option; with zero or
                // one, the list comes back untouched.
                int countDetailsWithJoinOptionChecked = _rule.MeasureDetails.Count(tab => tab.JoinDimensionsBetweenMeasureDetailsTabs);

                bool shouldGroupAndMarkDims = countDetailsWithJoinOptionChecked > 1;

                if (shouldGroupAndMarkDims)
                {
                    // The first flagged tab in MeasureDetails order wins. Example: tabs A (join,
                    // view type X), B (join) and C (no join) give a count of 2 and priority X.
                    ElementViewType priorityTabToDefinePositionsOfDim = _rule.MeasureDetails
                                                                             .FirstOrDefault(tab => tab.JoinDimensionsBetweenMeasureDetailsTabs)
                                                                                .ViewType;

                    // Measurements are split by whether their ElementPositionInView equals that
                    // view type; all others, including those from tabs without the join option,
                    // land in the second list.
                    List<MeasurementInfo> priorityTabMeasurements = singleRuleAllTabsMeasurements.FindAll(x => x.ElementPositionInView == priorityTabToDefinePositionsOfDim);
                    List<MeasurementInfo> notPriorityTabMeasurements = singleRuleAllTabsMeasurements.FindAll(x => x.ElementPositionInView != priorityTabToDefinePositionsOfDim);

                    // The objects are changed in place: each gets join info holding the rule id,
                    // with "0" for the priority tab and "5" for the rest.
                    priorityTabMeasurements.ForEach(m => m.JoinBetweenSameRuleTabsInfo = new JoinMeasurementsBetweenSameRuleTabsInfo(_rule.ID.ToString(), "0"));
                    notPriorityTabMeasurements.ForEach(m => m.JoinBetweenSameRuleTabsInfo = new JoinMeasurementsBetweenSameRuleTabsInfo(_rule.ID.ToString(), "5"));
                }
            }
            catch { }

            // Exceptions above are swallowed, so the same list is returned, possibly with only
            // part of it marked.
            return singleRuleAllTabsMeasurements;
        }

        public IMeasurementJoinStrategy StandardJoinByDetails(MeasurementDetails details, Plane levelPlane, bool isVertical)
        {
            LineOnPlanePathEqualityComparer lineOnPlanePathEqualityComparer = new LineOnPlanePathEqualityComparer(levelPlane);

            List<IMeasurementJoinStrategy> measurementDimensionJoinRules = new List<IMeasurementJoinStrategy>();

            const HorizontalDirection directionHorizontal_ByElement = HorizontalDirection.ByElement;
            const VerticalDirection directionVertical_ByElement = VerticalDirection.ByElement;

            // Side separation applies to vertical measurements when VerticalDimensionSide is
            // ByElement, and to horizontal ones when HorizontalDimensionSide is ByElement.
            bool shouldSeparateMeasurementsBySideVertical = isVertical && (details.VerticalDimensionSide == directionHorizontal_ByElement);
            bool shouldSeparateMeasurementsBySideHorizontal = !isVertical && (details.HorizontalDimensionSide == directionVertical_ByElement);

            bool separateDimensionsBySide = shouldSeparateMeasurementsBySideVertical || shouldSeparateMeasurementsBySideHorizontal;

            if (separateDimensionsBySide)
            {
                measurementDimensionJoinRules.Add(new MeasurementJoinBySide());
            }
            else
            {
                measurementDimensionJoinRules.Add(new JoinAllMeasurementsRule());
            }

            // UniqueFilterRule is always added last, after the side or join-all rule, and the
            // composite receives the rules in that order.
            measurementDimensionJoinRules.Add(new UniqueFilterRule());

            return new CompositeJoinRule(measurementDimensionJoinRules);
        }
    }
}
