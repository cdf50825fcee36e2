/*
 * Extends the analyzed join item with start, mid and end points, and lets callers list those
 * points or test whether a given point matches one of them.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
  public class CustomJoinItemAnalyzedData: CustomJoinItemAnalyzed
  {
    public XYZ StartPoint { get; set; }
    public XYZ EndPoint { get; set; }
    public XYZ MidPoint { get; set; }

    internal IEnumerable<XYZ> GetPoints()
    {
      // Points come back in start, mid, end order, and any unset point appears as null.
      return new List<XYZ>() { StartPoint, MidPoint, EndPoint };
    }

    public bool ContainsPoint(XYZ point)
    {
      // Matching goes through PointUtils.IsTwoPointsEqual rather than reference equality, and
      // stops at the first point that matches.
      return ZenveFen.Geometry.PointUtils.IsTwoPointsEqual(StartPoint, point) || ZenveFen.Geometry.PointUtils.IsTwoPointsEqual(MidPoint, point) || ZenveFen.Geometry.PointUtils.IsTwoPointsEqual(EndPoint, point);
    }
  }
}
