/*
 * Strategy that turns a set of measurements into a joined set, using the whole-system element
 * measure as context.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
  public interface IMeasurementJoinStrategy
  {
    IEnumerable<Measurement> JoinMeasurements(IEnumerable<Measurement> measurements, ElementMeasureBase wholeSystem);
  }
}
