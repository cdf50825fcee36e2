/*
 * Picks a size measurement strategy from the details' side and the rule's kind. Unlike the
 * view-based factory, it compares the side with ==, so a case matches only a single exact value.
 * It passes no view, and false for both switches, to the strategies that take them.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;



namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy
{
    public class SizeMeasurementStrategyFactory : IFactory<IMeasurementStrategy, MeasurementDetails>
    {
        private MeasureRule _rule;
      
        private XYZ _rightDirection;

        private XYZ _upDirection;

        public SizeMeasurementStrategyFactory(MeasureRule rule, XYZ rightDirection, XYZ upDirection)
        {
            _rule = rule;
            _rightDirection = rightDirection;
            _upDirection = upDirection;
        }
        public IMeasurementStrategy Create(MeasurementDetails measurementDetails)
        {



            // The reference-plane sides are checked before the rule kind, so they apply to any
            // rule.
            if (measurementDetails.MeasurementsSide == MeasureSide.MostOutsideReferencePlanes)
            {
                return new MostDistantReferencePlanesMeasurementStrategy(_rightDirection, _upDirection, null, false, false);
            }
            if (measurementDetails.MeasurementsSide == MeasureSide.CenterReferencePlanes)
            {
                return new CenterReferencePlaneMeasurementStrategy(_rightDirection, _upDirection, null, false, false);
            }

            if (_rule.IsPointFaceBasedRule())
            {

                if (measurementDetails.MeasurementsSide == MeasureSide.ReferenceLines)
                {
                    return new AllLinesPerpendicularToMeasureDirectionExceptPerpendicularToViewAndReferencePlanes(_rightDirection, _upDirection, null, false, false);
                }

                if (measurementDetails.MeasurementsSide == MeasureSide.LocationLine)
                {
                    return new ModelLineMeasurementStrategy(_rightDirection, _upDirection, null,false, false);
                }

                // Any other side, including combined flag values, gets a width strategy that is
                // given the side unchanged.
                return new WidthMeasurementStrategy(measurementDetails.MeasurementsSide);

            }

            // Rules for which IsPointFaceBasedRule is false always measure length, even for
            // ReferenceLines or LocationLine; the two reference-plane sides were already handled
            // above.
            return new  LengthMeasurementStrategy(measurementDetails.MeasurementsSide);
         
        }
      
    }
}
