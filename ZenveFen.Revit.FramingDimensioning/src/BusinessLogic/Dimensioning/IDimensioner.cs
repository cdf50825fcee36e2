/*
 * Contract for creating Revit dimensions in a view, using a settable DimensionType. A dimension
 * comes from a measurement, with or without an offset, or from a dimension line and a reference
 * array.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Dimensioning
{
  public interface IDimensioner
  {
    Dimension CreateDimension(View view, MeasurementBase measurement);

    Dimension CreateDimension(View view, MeasurementBase measurement, double offset);

    Dimension CreateDimension(View view, Line dimensionLine, ReferenceArray refArray);

    DimensionType DimensionType { get; set; }
  }
}
