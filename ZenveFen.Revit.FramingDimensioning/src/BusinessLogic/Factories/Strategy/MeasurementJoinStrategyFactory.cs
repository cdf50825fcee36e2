/*
 * Builds the composite join rule for one dimension orientation from MeasurementDetails. When
 * joining is on, it picks a side-based or join-all rule from the orientation's side setting.
 * Otherwise it uses a standard rule that compares lines by their projection onto the level plane.
 * A unique filter is appended last in both cases.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy
{
    public class MeasurementJoinStrategyFactory
    {

       public IMeasurementJoinStrategy StandardJoinByDetails(MeasurementDetails details, Plane levelPlane , bool isVertical)
        {
            // Only the non-joining branch uses this comparer, so the level plane has no effect
            // when JoinMeasurements is set.
            var equalityByProgection = new LineOnPlanePathEqualityComparer(levelPlane);


            var orderMeasureByStandartRule = new List<IMeasurementJoinStrategy>();

           if(details.JoinMeasurements)
            {

                // Vertical dimensions read VerticalDimensionSide and horizontal ones read
                // HorizontalDimensionSide; only the ByElement value selects joining by side, and
                // any other value joins everything.
                if ((isVertical && details.VerticalDimensionSide == HorizontalDirection.ByElement) ||
                    (!isVertical && details.HorizontalDimensionSide == VerticalDirection.ByElement))
                {
                    orderMeasureByStandartRule.Add(new MeasurementJoinBySide());
                }

                else
                {
                    orderMeasureByStandartRule.Add(new JoinAllMeasurementsRule());
                }

            }

            else
            {
                orderMeasureByStandartRule.Add(new StandardMeasurmentJoinRule(equalityByProgection));
            }
            
            orderMeasureByStandartRule.Add(new UniqueFilterRule());

            return new CompositeJoinRule(orderMeasureByStandartRule);

        }

    }
}
