using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
  /// <summary>
  /// Puts a measurement on the nearer of two side points; a measurement as near to both goes to
  /// the first.
  /// </summary>
  public class SideProviderByCenter : IMeasurementSideProvider
  {
    private readonly XYZ _first;
    private readonly XYZ _last;

    public SideProviderByCenter(XYZ first, XYZ last)
    {
      _first = first;
      _last = last;
    }

    public XYZ Provide(Measurement measurement)
    {
      var center = measurement.Center;
      return center.DistanceTo(_last) < center.DistanceTo(_first) ? _last : _first;
    }
  }
}
