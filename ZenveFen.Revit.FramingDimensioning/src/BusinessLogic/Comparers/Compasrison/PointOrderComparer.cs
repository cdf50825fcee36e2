/*
 * Orders two points by which way their difference points relative to a reference direction.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison
{
  public class PointOrderComparer : IComparer<XYZ>
  {
    private IEqualityComparer<XYZ> _pointEqualityComparer;

    public PointOrderComparer(XYZ direction)
    {
      Direction = direction;
      _pointEqualityComparer = new PointEqualityComparer();
    }

    public XYZ Direction { get; private set; }
    
    public int Compare(XYZ x, XYZ y)
    {
      // Example with Direction (1,0,0): x at (3,0,0) and y at (1,0,0) give a difference of
      // (1,0,0), which equals Direction, so the result is 1. Swapping them gives -Direction and a
      // result of -1.
      var difference = (x - y).Normalize();
      if (_pointEqualityComparer.Equals(difference, Direction))
      {
        return 1;
      }

      if (_pointEqualityComparer.Equals(difference, XYZ.Zero))
      {
        return 0;
      }

      if (_pointEqualityComparer.Equals(difference, -Direction))
      {
        return -1;
      }

      // Differences that are off the axis go to the side test with zero tolerance. Anything not on
      // Direction's side counts as -1.
      if (VectorUtils.IsVectorPointingToSide(difference, Direction, 0d))
      {
        return 1;
      }

      return -1;
    }
  }
}
