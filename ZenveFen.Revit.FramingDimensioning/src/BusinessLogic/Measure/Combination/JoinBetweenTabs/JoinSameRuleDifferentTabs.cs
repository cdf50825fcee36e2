/*
 * Merges measurement infos that share a rule identifier into a single info per direction.
 * Join(SystemMeasurementInfo) groups the infos by rule and splits each group into vertical and
 * horizontal ones. In each split, the infos whose priority is not "0" are folded into the first
 * "0" info, and its measurements are then rejoined into one. Absorbed infos are collected and
 * removed from the system after all groups are handled. Exceptions are caught and discarded at
 * each level, so a failure leaves the work done up to that point.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Dimensioning;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs
{
    public class JoinSameRuleDifferentTabs
    {
        protected readonly ElementMeasurerGeneric _helper;
        protected readonly MeasurementManager _measurementManager;
        /// <summary>
        /// Infos absorbed into a priority info; filled during merging and read by RemoveJoined.
        /// </summary>
        private readonly List<MeasurementInfo> _joinedToRemoveFromAll = new List<MeasurementInfo>();

        public JoinSameRuleDifferentTabs(ElementMeasurerGeneric helper, MeasurementManager measurementManager)
        {
            _measurementManager = measurementManager;
            _helper = helper;
        }

        public void Join(SystemMeasurementInfo systemMeasure)
        {
            try
            {
                systemMeasure.MeasureInfos.Where(info => info.JoinBetweenSameRuleTabsInfo != null).GroupBy(info => info.JoinBetweenSameRuleTabsInfo.RuleUid, x => x).ForEachExt(ruleInfos =>
                {
                    var verticalDimensions = new List<MeasurementInfo>();
                    var horizontalDimensions = new List<MeasurementInfo>();
                    foreach (var info in ruleInfos)
                    {
                        // Direction comes from the first measurement that has segments. Infos
                        // without one, or whose direction is neither vertical nor horizontal, take
                        // no part in merging.
                        var measure = info.Measurements.FirstOrDefault(m => m.TotalSegements > 0);
                        if (measure != null)
                        {
                            if (_helper.IsVertical(measure.OrderDirection))
                            {
                                verticalDimensions.Add(info);
                            }
                            else if (_helper.IsHorizontal(measure.OrderDirection))
                            {
                                horizontalDimensions.Add(info);
                            }
                        }
                    }
                    Join(verticalDimensions);
                    Join(horizontalDimensions);
                });
                RemoveJoined(systemMeasure);
            }
            catch
            {

            }
        }

        private void RemoveJoined(SystemMeasurementInfo systemMeasure)
        {
            try
            {
                foreach (var toRemove in _joinedToRemoveFromAll)
                {
                    systemMeasure.MeasureInfos.Remove(toRemove);
                }
            }
            catch
            {
            }
        }

        private void Join(List<MeasurementInfo> sameRuleDifferentTabsDimensions)
        {
            try
            {


                // A single info has nothing to merge with.
                if (sameRuleDifferentTabsDimensions.Count > 1)
                {

                    // Without a "0" info nothing in this direction merges; any additional "0"
                    // infos are left untouched.
                    var priority = sameRuleDifferentTabsDimensions.FirstOrDefault(x => x.JoinBetweenSameRuleTabsInfo.Priority == "0");
                    if (priority != null)
                    {
                        // For example, a "0" info with 2 measurements and a "1" info with 3 gives
                        // the target 5 measurements, then one after the rejoin.
                        sameRuleDifferentTabsDimensions.Where(x => x.JoinBetweenSameRuleTabsInfo.Priority != "0").ForEachExt(x =>
                        {
                            priority.Measurables.AddRange(x.Measurables);
                            priority.Measurements.AddRange(x.Measurements);
                            priority.JoinMeasuresBetweenSameRuleDifferentTabs = true;
                            _joinedToRemoveFromAll.Add(x);

                        });

                        if (priority.JoinMeasuresBetweenSameRuleDifferentTabs)
                        {
                            Join(priority);
                        }

                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Replaces the info's measurements with MeasurementsJoiner's result: one combined
        /// measurement, or none if the list was empty. Subclasses may override it.
        /// </summary>
        protected virtual void Join(MeasurementInfo measurementInfo)
        {
            var groupper = new MeasurementsJoiner();
            groupper.AddGroup(measurementInfo.Measurements);
            measurementInfo.Measurements = groupper.GetJoined().ToList();

        }
    }
}
