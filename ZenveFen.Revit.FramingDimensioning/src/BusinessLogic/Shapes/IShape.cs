/*
 * Shape that can be enumerated as its points. It offers hiding tests against a point, a line or
 * another shape, and returns its edges as lines.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Shapes
{
  public interface IShape : IEnumerable<XYZ>
  {
    bool IsHiding(XYZ point);
    bool IsHiding(Line line);
    bool IsHiding(IShape shape);
    IEnumerable<Line> GetEdges();
  }
}
