/*
 * Contract for measuring elements within a frame given by right and up directions and an origin.
 * Measure takes elements with face measures, the whole system, a measurement strategy, a join
 * strategy and an element type comparer, and returns measurements. The two face methods measure
 * faces with their transforms; the joined one also takes an element and its rule.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using ZenveFen.Geometry;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure
{
  public interface IMeasurer
  {
    XYZ RightDirection { get; }

    XYZ UpDirection { get; }

    XYZ Origin { get; }

    IEnumerable<Measurement> Measure(IEnumerable<ElementWithFaceMeasure> measureElements, ElementMeasureBase wholeSystem, IMeasurementStrategy measruementStrategy, IMeasurementJoinStrategy measurementJoinStrategy, IEqualityComparer<Element> elementTypeEqualityComparer);

    FacesMeasurement MeasureFacesJoined(IEnumerable<FaceAndTransfom> faces, Element element, ElementMeasureRule rule);

    FacesMeasurement MeasureFaces(IEnumerable<FaceAndTransfom> facesToMeasure);
  }
}
