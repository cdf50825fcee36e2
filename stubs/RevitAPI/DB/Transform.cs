// Stand-in for Autodesk.Revit.DB.Transform (Revit API): an affine map given by an origin and three basis vectors.
using System;

namespace Autodesk.Revit.DB
{
    public class Transform
    {
        public Transform(Transform source) : this(source.Origin, source.BasisX, source.BasisY, source.BasisZ) { }

        private Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public bool IsIdentity =>
            Origin.IsAlmostEqualTo(XYZ.Zero) && BasisX.IsAlmostEqualTo(XYZ.BasisX)
            && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

        public static Transform CreateTranslation(XYZ vector) =>
            new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public static Transform CreateRotation(XYZ axis, double angle) => CreateRotationAtPoint(axis, angle, XYZ.Zero);

        /// <summary>Rotation by angle (right hand) about the axis through point.</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ point)
        {
            XYZ u = axis.Normalize();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            XYZ bx = new XYZ(t * u.X * u.X + c, t * u.X * u.Y + s * u.Z, t * u.X * u.Z - s * u.Y);
            XYZ by = new XYZ(t * u.X * u.Y - s * u.Z, t * u.Y * u.Y + c, t * u.Y * u.Z + s * u.X);
            XYZ bz = new XYZ(t * u.X * u.Z + s * u.Y, t * u.Y * u.Z - s * u.X, t * u.Z * u.Z + c);
            Transform rotation = new Transform(XYZ.Zero, bx, by, bz);
            rotation.Origin = point.Subtract(rotation.OfVector(point));
            return rotation;
        }

        public XYZ OfVector(XYZ vector) =>
            BasisX.Multiply(vector.X).Add(BasisY.Multiply(vector.Y)).Add(BasisZ.Multiply(vector.Z));

        public XYZ OfPoint(XYZ point) => Origin.Add(OfVector(point));

        /// <summary>The transform that applies right first and then this one.</summary>
        public Transform Multiply(Transform right) =>
            new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));

        public double Determinant => BasisX.TripleProduct(BasisY, BasisZ);

        public Transform Inverse
        {
            get
            {
                double det = Determinant;
                // A basis with a determinant below 1e-12 in size throws
                // System.InvalidOperationException in this stub, whereas Revit throws
                // Autodesk.Revit.Exceptions.InvalidOperationException, so a catch clause written
                // for one of the two types will not catch the other.
                if (Math.Abs(det) < 1.0e-12) throw new InvalidOperationException("The transform is not invertible.");
                // Rows of the inverse of the basis matrix are the cross products divided by the determinant.
                XYZ r0 = BasisY.CrossProduct(BasisZ).Divide(det);
                XYZ r1 = BasisZ.CrossProduct(BasisX).Divide(det);
                XYZ r2 = BasisX.CrossProduct(BasisY).Divide(det);
                XYZ bx = new XYZ(r0.X, r1.X, r2.X);
                XYZ by = new XYZ(r0.Y, r1.Y, r2.Y);
                XYZ bz = new XYZ(r0.Z, r1.Z, r2.Z);
                Transform inverse = new Transform(XYZ.Zero, bx, by, bz);
                inverse.Origin = inverse.OfVector(Origin).Negate();
                return inverse;
            }
        }
    }
}
