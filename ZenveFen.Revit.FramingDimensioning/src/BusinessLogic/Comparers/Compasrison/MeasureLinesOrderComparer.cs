/*
 * Orders sets of lines along a direction by where the second end point of each set's first line
 * falls.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison
{
  public class MeasureLinesOrderComparer : Comparer<IEnumerable<Line>>
  {
    private IComparer<XYZ> _pointOrderComparer;

    public MeasureLinesOrderComparer(XYZ direction)
    {
      _pointOrderComparer = new PointOrderComparer(direction);
      Direction = direction;
    }

    public XYZ Direction { get; private set; }
    
    public override int Compare(IEnumerable<Line> x, IEnumerable<Line> y)
    {
      // First throws on an empty set, so every compared set must hold at least one line.
      return _pointOrderComparer.Compare(x.First().GetEndPoint(1), y.First().GetEndPoint(1));
    }
  }
}
