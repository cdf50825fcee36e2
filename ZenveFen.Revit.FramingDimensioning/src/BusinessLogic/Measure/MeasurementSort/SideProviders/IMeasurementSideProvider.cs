/*
 * Returns an XYZ vector for a given measurement.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
  public interface IMeasurementSideProvider
  {
    XYZ Provide(Measurement measurement);
  }
}
