/*
 * Turns measurables into dimension measurements in a view. Measurables with a length, width or
 * height curve are grouped into one ElementsSystemMeasure, and each inner measurable yields its
 * own Measurement. The rest go to a fallback strategy, EmptyMeasurementStrategy by default, and
 * both results are concatenated. Per measurable, the points to dimension become dictionary keys
 * paired with a reference rule: the location-line point uses the location-line rule, and
 * order-line ends use the standard rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class ViewMeasurmentStrategy : IMeasurementStrategy
    {
        private readonly XYZ _rightDirection;
        private readonly XYZ _upDirection;
        /// <summary>
        /// Unlike the right and up directions, the two by-view values are stored without
        /// normalizing; they serve as the measure direction and the order line.
        /// </summary>
        private readonly XYZ _rightDirectionByView;
        private readonly Line _upByView;
        private readonly MeasurementDetails _details;
        private readonly IMeasurementStrategy _onEmptyMeasurablesStrategy;
        private IEqualityComparer<XYZ> _pointEqualityComparer;

        private IMeasureReferenceRule _standardMeasureReferenceRule;
        private IMeasureReferenceRule _locationLineMeasureReferenceRule;
        private View _view;
        
        public ViewMeasurmentStrategy(MeasurementDetails details, View view, XYZ rightDirection, XYZ upDirection, XYZ rightDirectionByView, Line upByView)
            :this(details,view, rightDirection, upDirection, rightDirectionByView,upByView,new EmptyMeasurementStrategy())
        {
        }

        public ViewMeasurmentStrategy(MeasurementDetails details,View view,  XYZ rightDirection, XYZ upDirection, XYZ rightDirectionByView, Line upByView, IMeasurementStrategy onEmptyMeasurablesStrategy)
        {
            _view = view;
            if (rightDirection.IsAlmostEqualTo(XYZ.Zero) || upDirection.IsAlmostEqualTo(XYZ.Zero))
                throw new ArgumentException("Direction cannot be zero");
            if (rightDirection == null)
                throw new ArgumentNullException(nameof(rightDirection));
            if (upDirection == null)
                throw new ArgumentNullException(nameof(upDirection));
            if (rightDirectionByView == null)
                throw new ArgumentNullException(nameof(rightDirectionByView));
            if (upByView == null)
                throw new ArgumentNullException(nameof(upByView));
            if (details == null)
                throw new ArgumentNullException(nameof(details));

            _rightDirection = rightDirection.Normalize();
            _upDirection = upDirection.Normalize();
            _rightDirectionByView = rightDirectionByView;
            _upByView = upByView; 
            _details = details;
            _onEmptyMeasurablesStrategy = onEmptyMeasurablesStrategy;

            // Must run after the fields are set, because the location-line rule's plane is built
            // from the by-view values.
            Initialize();
        }

        public IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
        {
            // Both queries are lazy, so measurables is enumerated again by each; every measurable
            // lands in exactly one of them.
            var elementsWithLocationLines = measurables.Where(m=>HasAnyDimensionLine(m));
            var elementsWithoutLocationLines = measurables.Where(m => !HasAnyDimensionLine(m));
            var result = new List<Measurement>();
            if (elementsWithLocationLines.Any())
            {
                var measureSystem = new ElementsSystemMeasure(elementsWithLocationLines, this._rightDirection, this._upDirection);
                result.AddRange(MeasureDimensionLine(measureSystem, this._details.MeasurementsSide, _rightDirectionByView, _upByView));
            }
            // The fallback is called even when every measurable has a dimension line, and then
            // receives an empty sequence.
            result.AddRange(this._onEmptyMeasurablesStrategy.Measure(elementsWithoutLocationLines));
            return result;
        }

        private IList<Measurement> MeasureDimensionLine(ElementMeasureBase measureSystem, MeasureSide measureSide,XYZ measureDirection, Line measureOrderLine)
        {
            // Every point is projected onto this plane through the system's center, normal to its
            // view direction, so all measurements share one level.
            var levelPlane = PlaneUtils.NewPlane(measureSystem.ViewDirection, measureSystem.Center);
            var result = new List<Measurement>();
            // The foreach casts each inner measurable to ElementMeasure, so an inner measurable of
            // another type throws InvalidCastException.
            foreach (ElementMeasure measurable in measureSystem.GetInnerMeasurables())
            {
                var orderedMeasurement = OrderDimensionLines(measurable, measureSide, measureDirection, levelPlane, measureOrderLine);
                // Measurements for which no point found a reference have no segments and are
                // dropped.
                if (orderedMeasurement.TotalSegements > 0)
                    result.Add(orderedMeasurement);
            }
            return result;
        }

        private Measurement OrderDimensionLines(ElementMeasure measurable, MeasureSide measureSide, XYZ measureDirection, Autodesk.Revit.DB.Plane levelPlane, Line tempOrderLine)
        {
            var measurement = new Measurement(tempOrderLine.Direction,measureDirection);
            var dict = new Dictionary<XYZ, IMeasureReferenceRule>();
            // By default the order line is the measurable's dimension line parallel to the order
            // direction; measurables with measures use the span between their farthest points
            // instead.
            var orderLine = measurable.ParallelDimensionLineToDirection(tempOrderLine.Direction);
            if (measurable.HasMeasures)
            {
                orderLine = GetLineMeasurable(measurable, tempOrderLine.Direction);
            }
            // The line is flipped to run the same way as the given order line, so end 0 means Left
            // and end 1 means Right consistently.
            if (orderLine != null && !_pointEqualityComparer.Equals(orderLine.Direction, tempOrderLine.Direction))
            {
                orderLine = LineUtils.ReverseLine(orderLine);
            }
            if (measureSide.HasFlag(MeasureSide.LocationLine))
            {
                // Uses the far end of the projected location line, or the center when there is
                // none.
                var locationPoint = measurable.LocationLineProjected!=null ? measurable.LocationLineProjected.GetEndPoint(1) :measurable.Center;
                if(orderLine!=null)
                    ProjectionUtils.GetPointProjected(orderLine, locationPoint);
                dict.Add(locationPoint,this._locationLineMeasureReferenceRule);
            }
            if (orderLine != null)
            {
                // The side actually used is calculated per measurable and can differ from the
                // requested side.
                var measureSideToUse = MeasureSideUtils.GetCalculatedMeasureSide(measurable,measureSide, tempOrderLine.Direction);
                if (measureSideToUse.HasFlag(MeasureSide.Left))
                    dict.Add(orderLine.GetEndPoint(0), _standardMeasureReferenceRule);
                if (measureSideToUse.HasFlag(MeasureSide.Right))
                    dict.Add(orderLine.GetEndPoint(1), _standardMeasureReferenceRule);
            }

            dict.ForEachExt(kvp =>
            {
                // The direction from the order line's center to the key point tells the standard
                // rule which end to take. For the end-0 key it points toward end 0. It is null
                // when there is no order line, when only the location-line entry can exist.
                var dirToStandardCalc = orderLine != null ? (kvp.Key-LineUtils.GetCenter(orderLine)).Normalize():null;
                var reference = kvp.Value.GetReference(measurable, measureDirection, dirToStandardCalc);
                // Points whose rule returns no reference are skipped; kept points are projected
                // onto the level plane.
                if (reference != null)
                    measurement.Add(levelPlane.Project(kvp.Key), reference);
            });


            return measurement;
        }

        private Line GetLineMeasurable(ElementMeasure measurable, XYZ direction)
        {
            // Both farthest points, in +direction and -direction, are projected onto an unbound
            // line through the center. The bound line runs from the + point to the - point,
            // against direction, so the caller reverses it. Coinciding points mean zero extent and
            // give null.
            var unboundLine = Line.CreateUnbound(measurable.Center, direction);
            var pointRight = ProjectionUtils.GetPointProjected(unboundLine, measurable.GetFarestPoint(direction));
            var pointLeft = ProjectionUtils.GetPointProjected(unboundLine, measurable.GetFarestPoint(-direction));
            if (!_pointEqualityComparer.Equals(pointRight, pointLeft))
                return Line.CreateBound(pointRight,pointLeft);
            return null;
        } 

        private bool HasAnyDimensionLine(ElementMeasureBase measurable)
        {
            return new[] {
                    measurable.LengthCurve != null,
                    measurable.WidthCurve != null ,
                    measurable.HeightCurve != null
                }.Count(b => b) > 0;
        }

        private void Initialize()
        {
            // The plane normal is right-by-view crossed with the up line's direction, and the
            // plane passes through the origin; the location-line rule projects line directions
            // onto it.
            var planeDir = _rightDirectionByView.CrossProduct(_upByView.Direction);
            _pointEqualityComparer = new PointEqualityComparer();
            _standardMeasureReferenceRule = new StandardMeasureReferenceRule();
            _locationLineMeasureReferenceRule = new LocationLineMeasureReferenceRule(PlaneUtils.NewPlane(planeDir, XYZ.Zero), _view);
        }
    }

}
