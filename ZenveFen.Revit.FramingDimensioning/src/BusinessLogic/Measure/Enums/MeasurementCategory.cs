/*
 * Kinds of measurement: standard, sloped, opening, and horizontal or vertical totals.
 */
namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.Enums
{
  public enum MeasurementCategory
  {
    Standard,
    Sloped,
    Opening,
    TotalHorizontal,
    TotalVertical
  }
}
