/*
 * Measures one item of type T and returns the Revit dimensions produced for it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
  public interface IElementMeasurer<T>
  {
    IEnumerable<Dimension> Measure(T item);
  }
}
