/*
 * Orders points by their positions along an unbound line. Each point is projected onto the line
 * first, so any offset across the line is ignored.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison
{
  public class PointOrderComparerOnLine : IComparer<XYZ>
  {
    private IComparer<XYZ> _pointOrderComparer;
    private Line _line;

    public PointOrderComparerOnLine(XYZ origin, XYZ direction)
    {
      _pointOrderComparer = new PointOrderComparer(direction);
      // The line runs through origin along direction, and the same direction drives the ordering
      // of the projected points.
      _line = Line.CreateUnbound(origin, direction);
    }

    public int Compare(XYZ point1, XYZ point2)
    {
      return _pointOrderComparer.Compare(ProjectionUtils.GetPointProjected(_line, point1), ProjectionUtils.GetPointProjected(_line, point2));
    }
  }
}
