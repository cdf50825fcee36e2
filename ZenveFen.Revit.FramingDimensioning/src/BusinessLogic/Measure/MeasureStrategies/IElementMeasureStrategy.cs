/*
 * Strategy that measures a collection of Revit elements together and returns one
 * SystemMeasurementInfo.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
  public interface IElementMeasureStrategy
  {
    SystemMeasurementInfo Measure(IEnumerable<Element> element);
  }
}
