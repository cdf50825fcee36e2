/*
 * Geometry an element exposes for measuring: length, width and height lines, a center, right, up
 * and view directions, and a flag for whether it has measures.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.ModelInterfaces
{
  public interface IMeasurable
  {
    Line LengthCurve { get; }

    Line WidthCurve { get; }

    Line HeightCurve { get; }

    XYZ Center { get; }

    XYZ RightDirection { get; }

    XYZ UpDirection { get; }

    XYZ ViewDirection { get; }

    bool HasMeasures { get; }  
  }
}
