using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
  /// <summary>
  /// Puts every measurement on one fixed side point.
  /// </summary>
  public class StandardSideProvider : IMeasurementSideProvider
  {
    private readonly XYZ _side;

    public StandardSideProvider(XYZ side)
    {
      _side = side;
    }

    public XYZ Provide(Measurement measurement)
    {
      return _side;
    }
  }
}
