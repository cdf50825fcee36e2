/*
 * Turns framing elements into length dimensions measured along the view's horizontal total. There
 * is also a diagonal variant that adds dimensions for members meeting each structural framing
 * element. LengthMeasurementStrategy only passes a side and a size provider to the
 * SizeMeasurementStrategy base. DiagonalElementMeasurementStrategy filters its inputs through a
 * static predicate and measures the survivors with the base. For each structural framing element
 * it then finds elements whose location-curve endpoints lie on its curve, builds measurables from
 * their non-revolved outside faces, and appends their measurements to the first result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class LengthMeasurementStrategy : SizeMeasurementStrategy
    {
        /// <summary>
        /// The default size provider takes each measurable's horizontal total.
        /// </summary>
        public LengthMeasurementStrategy(MeasureSide side) 
            : base(side, e=>e.GetHorizontalTotal())
        { }
        
        /// <summary>
        /// Callers can supply a different size; the diagonal strategy uses this to measure an
        /// intersecting element at the point where it meets another.
        /// </summary>
        public LengthMeasurementStrategy(MeasureSide side, Func<ElementMeasureBase, Measurement> sizeProvider)
            : base(side, sizeProvider)
        { }

    }

    public class DiagonalElementMeasurementStrategy : LengthMeasurementStrategy
    {
        private View _view;
        /// <summary>
        /// Static, so one predicate is shared by every instance; when it is null, every element
        /// passes.
        /// </summary>
        public static Predicate<Element> AllowDiagonalElementsFilter;
        
        public DiagonalElementMeasurementStrategy(MeasureSide side, View view)
            :base(side)
        {
            _view = view;
        }

        public override IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
        {
            // Measurables rejected by the filter are dropped before any measuring; a measurable
            // that is not an ElementMeasure reaches the filter with a null element.
            var allowDiagonalElements = new List<ElementMeasureBase>();
            foreach (var measurable in measurables)
            {
                var element = GetMeasuredElement(measurable);
                if(AllowDiagonal(element))
                    allowDiagonalElements.Add(measurable);
            }
            var measureSystem = base.Measure(allowDiagonalElements);
            foreach (var measurable in allowDiagonalElements)
            {
                var element = GetMeasuredElement(measurable);
                // Only structural framing elements get their intersecting members measured; others
                // keep just the base result.
                if (element != null && element.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming))
                {
                    var intersectedElements = GetIntersectingElements(element);
                    if (intersectedElements.Any())
                    {
                        var vectorOfElement = LocationUtils.GetVectorOfElementLocationCurve(element);
                        // Left when the element's location vector points toward the view's up
                        // direction, otherwise Right; this side is given to each intersecting
                        // element's strategy.
                        var measureOrder = MeasureSide.Left;
                        var vectorPointsUp = vectorOfElement.IsVectorPointingToSide(this._view.UpDirection);
                        if (!vectorPointsUp)
                            measureOrder = MeasureSide.Right;
                        var measured = false;
                        foreach (var intersectingElement in intersectedElements)
                        {
                            // Revolved faces are excluded, and the filtered list is captured by
                            // the lambda so the factory helper always gets these same faces.
                            var allowedFaces = intersectingElement.OutsideFaces(_view).Where(f => !(f.Face is RevolvedFace)).ToList();
                            var intersectingElementFactoryDataHelper = 
                                new ElementMeasureFactoryHelper(intersectingElement, e => allowedFaces, 
                                    _view.RightDirection, _view.UpDirection);
                            var intersectingMeasureable = new ElementMeasureFactory().Create(intersectingElementFactoryDataHelper);
                            if (intersectingMeasureable != null)
                            {
                                // The size is the horizontal measure closest to the intersection
                                // point of the two location curves, so the dimension is tied to
                                // where the members meet rather than the whole intersecting
                                // element.
                                var intersectingSystem =
                                    new LengthMeasurementStrategy(measureOrder,e=>intersectingMeasureable.GetHorizontalClosestToPoint(IntersectionUtils.GetCurvesIntersectionPoint(LocationUtils.GetLocationCurveCurve(intersectingElement), LocationUtils.GetLocationCurveCurve(element)))).Measure(
                                        new List<ElementMeasureBase>{ intersectingMeasureable});
                                if (intersectingSystem != null)
                                {
                                    measured = true;
                                    // All extra measurements go into the first measurement of the
                                    // base result, whichever element produced them.
                                    measureSystem[0].AddRange(intersectingSystem);
                                }
                                    
                            }
                        }
                        // The first measurement's line is reversed only when the element points
                        // away from up and at least one intersecting element was measured.
                        if(!vectorPointsUp && measured)
                            measureSystem[0].MeasureLine = LineUtils.ReverseLine(measureSystem[0].MeasureLine);
                    }
                }
            }
            return measureSystem;
        }

        private bool AllowDiagonal(Element element)
        {
            return AllowDiagonalElementsFilter == null || AllowDiagonalElementsFilter(element);
        }

        private static List<Element> GetIntersectingElements(Element element)
        {
            var elements = new List<Element>();
            var elementsInBox = element.GetElementsByBoundingBoxXYZ(true);
            var curve = LocationUtils.GetLocationCurveCurve(element);
            if (curve != null)
            {
                foreach (var eib in elementsInBox)
                {
                    var curveEib = LocationUtils.GetLocationCurveCurve(eib);
                    if (curveEib != null)
                    {
                        // A candidate counts only when one of its location-curve endpoints lies on
                        // this element's curve within 0.001, so crossings away from endpoints are
                        // not picked up. Candidates without a location curve are skipped, and an
                        // element without one yields an empty list.
                        if (curve.IsOnCurve(curveEib.GetEndPoint(0), 0.001) ||
                            curve.IsOnCurve(curveEib.GetEndPoint(1), 0.001))
                        {
                            elements.Add(eib);
                        }
                    }
                }
            }
            return elements;
        }

        private static Element GetMeasuredElement(ElementMeasureBase measurable)
        {
            Element element = null;
            // Any other measurable type gives null.
            if (measurable is ElementMeasure elementMeasurable)
                element = elementMeasurable.Element;
            return element;
        }
    }
}
