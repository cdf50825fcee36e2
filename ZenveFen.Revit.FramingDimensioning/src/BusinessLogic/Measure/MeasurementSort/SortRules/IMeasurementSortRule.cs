/*
 * Sort rule for a measurement in three cases. Horizontal sorting takes a vertical direction and
 * the vertical total, vertical sorting takes a horizontal direction and the horizontal total, and
 * diagonal sorting needs no extra input.
 */
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SortRules
{
  public interface IMeasurementSortRule
  {
    void HorizontalSort(
      Measurement measurement, 
      VerticalDirection direction, 
      Measurement verticalTotal);

    void VerticalSort(
      Measurement measurement, 
      HorizontalDirection direction,
      Measurement horizontalTotal);

    void DiagonalSort(
      Measurement measurement);
  }
}
