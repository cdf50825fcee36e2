using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
  /// <summary>
  /// Leaves a measurement on its own line: its side is its own center.
  /// </summary>
  public class SideProviderByMeasurment : IMeasurementSideProvider
  {
    public XYZ Provide(Measurement measurement)
    {
      return measurement.Center;
    }
  }
}
