// Stand-in for Autodesk.Revit.DB.Plane (Revit API): an origin with an orthonormal frame.
namespace Autodesk.Revit.DB
{
    public class Plane : GeometryObject
    {
        private Plane(XYZ origin, XYZ xVec, XYZ yVec, XYZ normal)
        {
            Origin = origin;
            XVec = xVec;
            YVec = yVec;
            Normal = normal;
        }

        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }
        public XYZ Normal { get; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            var n = normal.Normalize();
            if (n.IsZeroLength())
            {
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("The normal of a plane cannot be zero.");
            }
            // Any vector not parallel to the normal gives the plane's X axis.
            var helper = System.Math.Abs(n.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            var xVec = helper.CrossProduct(n).Normalize();
            return new Plane(origin, xVec, n.CrossProduct(xVec).Normalize(), n);
        }

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            var xVec = basisX.Normalize();
            var normal = basisX.CrossProduct(basisY).Normalize();
            if (normal.IsZeroLength())
            {
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("The basis vectors of a plane cannot be parallel.");
            }
            return new Plane(origin, xVec, normal.CrossProduct(xVec).Normalize(), normal);
        }

        public static Plane CreateByThreePoints(XYZ point1, XYZ point2, XYZ point3) =>
            CreateByOriginAndBasis(point1, point2 - point1, point3 - point1);

        /// <summary>Projects a point onto the plane: its UV coordinates and its distance.</summary>
        public void Project(XYZ point, out UV uv, out double distance)
        {
            var v = point - Origin;
            uv = new UV(v.DotProduct(XVec), v.DotProduct(YVec));
            distance = System.Math.Abs(v.DotProduct(Normal));
        }
    }
}
