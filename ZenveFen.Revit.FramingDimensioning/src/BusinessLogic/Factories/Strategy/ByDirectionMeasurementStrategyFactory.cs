/*
 * Chooses how an element is measured in a view from the side flags of a MeasurementDetails. Create
 * tests the flags in a fixed order and returns the first match. If none of the four flags is set,
 * it returns a view-based strategy, or the model-line strategy when no view line was given. The
 * view, the direction vectors and the section switch are fixed at construction and passed on to
 * whichever strategy is built.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.Common.Factories;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Strategy
{
    public class ByDirectionMeasurementStrategyFactory : IFactory<IMeasurementStrategy, MeasurementDetails>
    {

        private readonly XYZ _elementsRightDirection;

        private readonly XYZ _elementsUpDirection;

        private readonly XYZ _xDirectionByView;

        private readonly XYZ _yDirectionByView;

        private readonly Line _lineByView;

        private readonly View _view;

        private bool _isSectionMeasurement;

        public ByDirectionMeasurementStrategyFactory(View view, XYZ elementsRightDirection, XYZ elementsUpDirection, XYZ xDirectionByView, XYZ yDirectionByView, Line lineByView, bool isSectionMeasurement)
        {

            _isSectionMeasurement = isSectionMeasurement;
            _view = view;
            _elementsRightDirection = elementsRightDirection;
            _elementsUpDirection = elementsUpDirection;
            _xDirectionByView = xDirectionByView;
            _yDirectionByView = yDirectionByView;
            _lineByView = lineByView;
        }

        public IMeasurementStrategy Create(MeasurementDetails measurementDetails)
        {

            // Built on every call because it serves twice: as the result for LocationLine or a
            // missing view line, and as the fallback handed to the view-based strategy.
            var fallbackStrategy = new ModelLineMeasurementStrategy(_xDirectionByView, _yDirectionByView, _view, false, _isSectionMeasurement);

            // HasFlag allows combined values, so the order of these checks decides precedence; a
            // side holding both LocationLine and CenterReferencePlanes yields the model-line
            // strategy.
            if (measurementDetails.MeasurementsSide.HasFlag(Model.Enumerations.MeasureSide.LocationLine))
            {
                return fallbackStrategy;
            }
            
            if (measurementDetails.MeasurementsSide.HasFlag(Model.Enumerations.MeasureSide.ReferenceLines))
            {
                return new AllLinesPerpendicularToMeasureDirectionExceptPerpendicularToViewAndReferencePlanes(_xDirectionByView, _yDirectionByView, _view, false, _isSectionMeasurement);
            }

            if (measurementDetails.MeasurementsSide.HasFlag(Model.Enumerations.MeasureSide.MostOutsideReferencePlanes))
            {
                return new MostDistantReferencePlanesMeasurementStrategy(_xDirectionByView, _yDirectionByView, _view, false, _isSectionMeasurement);
            }

            if (measurementDetails.MeasurementsSide.HasFlag(Model.Enumerations.MeasureSide.CenterReferencePlanes))
            {
                return new CenterReferencePlaneMeasurementStrategy(_xDirectionByView, _yDirectionByView, _view, false, _isSectionMeasurement);
            }

           

            // Without a view line there is nothing to pass to the view-based strategy, so the
            // model-line strategy is returned instead.
            if (_lineByView == null)
            {
                return fallbackStrategy;
            }


            // Only this strategy receives the element's own right and up directions and the full
            // details; the others get only the view axes.
            return new ViewMeasurmentStrategy(measurementDetails, _view, _elementsRightDirection, _elementsUpDirection, _xDirectionByView, _lineByView, fallbackStrategy);
        }
    }
}
