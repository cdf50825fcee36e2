using System.Linq;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs
{
    /// <summary>
    /// Joins the tabs of one rule like its base, but keeps one chain for each side that the tabs
    /// place their measurements on, instead of one chain for all.
    /// </summary>
    public class JoinSameRuleDifferentTabsOnRespectiveSides : JoinSameRuleDifferentTabs
    {
        public JoinSameRuleDifferentTabsOnRespectiveSides(ElementMeasurerGeneric helper, MeasurementManager measurementManager)
            : base(helper, measurementManager)
        {
        }

        protected override void Join(MeasurementInfo measurementInfo)
        {
            measurementInfo.Measurements = measurementInfo.Measurements
                .GroupBy(m => new
                {
                    Vertical = m.MeasurementSettingsFromDimensionConfig?.VerticalDirection,
                    Horizontal = m.MeasurementSettingsFromDimensionConfig?.HorizontalDirection,
                })
                .SelectMany(side =>
                {
                    var joiner = new MeasurementsJoiner();
                    joiner.AddGroup(side.ToList());
                    return joiner.GetJoined();
                })
                .ToList();
        }
    }
}
