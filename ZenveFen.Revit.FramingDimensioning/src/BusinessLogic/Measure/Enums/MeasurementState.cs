/*
 * Marks a measurement as standard or unique. These are plain values, not flags.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Enums
{
  public enum MeasurementState
  {
    Standard,
    Unique
  }
}
