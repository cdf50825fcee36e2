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

        /// <summary>As Revit, refuses basis vectors that are not of unit length and square to each other.</summary>
        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            if (System.Math.Abs(basisX.GetLength() - 1) > 1e-9 || System.Math.Abs(basisY.GetLength() - 1) > 1e-9 || System.Math.Abs(basisX.DotProduct(basisY)) > 1e-9)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("The basis vectors of a plane must be normalized and orthogonal.");
            }
            var xVec = basisX.Normalize();
            var normal = basisX.CrossProduct(basisY).Normalize();
            if (normal.IsZeroLength())
            {
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("The basis vectors of a plane cannot be parallel.");
            }
            return new Plane(origin, xVec, normal.CrossProduct(xVec).Normalize(), normal);
        }

        /// <summary>The plane through the points, from the first, its X axis towards the second.</summary>
        public static Plane CreateByThreePoints(XYZ point1, XYZ point2, XYZ point3)
        {
            XYZ x = (point2 - point1).Normalize();
            return CreateByOriginAndBasis(point1, x, x.CrossProduct(point3 - point1).Normalize().CrossProduct(x));
        }

        /// <summary>Projects a point onto the plane: its UV coordinates and its distance.</summary>
        public void Project(XYZ point, out UV uv, out double distance)
        {
            var v = point - Origin;
            uv = new UV(v.DotProduct(XVec), v.DotProduct(YVec));
            distance = System.Math.Abs(v.DotProduct(Normal));
        }
    }
}
