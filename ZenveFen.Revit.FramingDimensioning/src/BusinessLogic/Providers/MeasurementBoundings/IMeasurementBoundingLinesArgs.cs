/*
 * Argument contract whose only member, V, is a settable Revit View.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Providers.MeasurementBoundings
{
  public interface IMeasurementBoundingLinesArgs
  {
    View V { get; set; }
  }
}
