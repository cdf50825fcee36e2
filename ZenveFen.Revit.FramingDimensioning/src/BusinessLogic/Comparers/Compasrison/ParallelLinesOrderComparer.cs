/*
 * Orders lines along a direction by one chosen end point, so that parallel lines can be sorted in
 * sequence. End 1 is used by default.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison
{
  internal class ParallelLinesOrderComparer : IComparer<Line>
  {
    private int _compareEnd;
    private IComparer<XYZ> _pointOrderComparer;

    public ParallelLinesOrderComparer(XYZ direction)
      : this(direction, 1)
    {
    }

    public ParallelLinesOrderComparer(XYZ direction, int compareEnd)
    {
      // The inner PointOrderComparer matches a unit-length difference against its direction, so it
      // is given a normalized vector here.
      Direction = direction.Normalize();
      CompareEnd = compareEnd;
      _pointOrderComparer = new PointOrderComparer(Direction);
    }

    public XYZ Direction { get; private set; }

    public int CompareEnd
    {
      get
      {
        return _compareEnd;
      }

      set
      {
        // GetEndPoint on a Revit line takes only index 0 or 1. Any other value is rejected here,
        // before Compare can use it.
        if (value != 0 && value != 1)
        {
          throw new ArgumentException("Only line end 0 or 1 can be compared with direction", "compareEnd");
        }

        _compareEnd = value;
      }
    }

    public int Compare(Line x, Line y)
    {
      return _pointOrderComparer.Compare(x.GetEndPoint(_compareEnd), y.GetEndPoint(_compareEnd));
    }
  }
}
