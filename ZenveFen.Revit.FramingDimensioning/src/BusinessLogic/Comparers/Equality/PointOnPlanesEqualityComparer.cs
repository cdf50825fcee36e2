/*
 * Compares points by where they land after being projected onto a series of planes, so differences
 * along the planes' normals are ignored.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Geometry.Extensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
  public class PointOnPlanesEqualityComparer : IEqualityComparer<XYZ>
  {
    private IEqualityComparer<XYZ> _pointEqualityComparer;

    public PointOnPlanesEqualityComparer(IEnumerable<Plane> planes)
    {
      Planes = planes;
      _pointEqualityComparer = new PointEqualityComparer();
    }

    public IEnumerable<Plane> Planes { get; private set; }

    public bool Equals(XYZ point1, XYZ point2)
    {
      return _pointEqualityComparer.Equals(GetProjected(point1), GetProjected(point2));
    }

    public int GetHashCode(XYZ point)
    {
      return _pointEqualityComparer.GetHashCode(GetProjected(point));
    }

    public XYZ GetProjected(XYZ point)
    {
      var projectedPoint = point;
      // Projections are applied one after another in Planes order. With the planes z=0 and then
      // y=0, the point (3,4,5) becomes (3,4,0) and then (3,0,0). With no planes, the point is
      // returned unchanged.
      foreach (var plane in Planes)
      {
        projectedPoint = plane.Project(projectedPoint);
      }

      return projectedPoint;
    }
  }
}
