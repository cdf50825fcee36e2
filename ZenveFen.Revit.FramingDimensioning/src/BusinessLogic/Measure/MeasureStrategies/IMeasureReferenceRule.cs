/*
 * Chooses the Revit Reference to measure on an element for a given measure direction and order
 * direction.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
  public interface IMeasureReferenceRule
  {
    Reference GetReference(ElementMeasure measurable, XYZ measureDirection, XYZ measureOrderDirection);
  }
}
