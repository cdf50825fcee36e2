/*
 * Strategy that builds a list of measurements from a collection of measurable element bases.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
  public interface IMeasurementStrategy
  {
    IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables);
  }
}
