/*
 * Rule that combines two measurements into one resulting measurement.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Combination
{
  public interface IMeasureJoinRule
  {
    Measurement Join(Measurement measurement1, Measurement measurement2);
  }
}
