/*
 * Orders Revit faces along a direction by comparing a sample point of one face with that point's
 * projection onto the other face's plane.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;


namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison
{
  public class FaceOrderByNormalComparer : IComparer<Face>
  {
    private PointOrderComparer _pointComparer;

    public FaceOrderByNormalComparer(XYZ direction)
    {
      Direction = direction;
      _pointComparer = new PointOrderComparer(direction);
    }

    public XYZ Direction { get; private set; }

    public int Compare(Face face1, Face face2)
    {
      // Takes face1's point at UV zero and projects it onto face2's plane, built from face2's
      // normal and point at UV zero. The result is 1 when face1's point lies on the Direction side
      // of that plane.
      var origin = face1.Evaluate(UV.Zero);

      var plane = PlaneUtils.NewPlane(face2.ComputeNormal(UV.Zero), face2.Evaluate(UV.Zero));
      return _pointComparer.Compare(origin, ProjectionUtils.PointProjectionOnPlane(plane, origin));
    }
  }
}
