// Stand-in for Autodesk.Revit.DB.Transform (Revit API): a rigid transform with origin and basis.
using System;

namespace Autodesk.Revit.DB
{
    public class Transform
    {
        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        private Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public bool IsIdentity => Origin.IsAlmostEqualTo(XYZ.Zero) && BasisX.IsAlmostEqualTo(XYZ.BasisX)
                                  && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

        public static Transform CreateTranslation(XYZ vector) => new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        /// <summary>Rotation by angle (radians) about an axis through the origin.</summary>
        public static Transform CreateRotation(XYZ axis, double angle) => CreateRotationAtPoint(axis, angle, XYZ.Zero);

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            var k = axis.Normalize();
            XYZ Rotate(XYZ v) => v * Math.Cos(angle) + k.CrossProduct(v) * Math.Sin(angle) + k * (k.DotProduct(v) * (1 - Math.Cos(angle)));
            var rotation = new Transform(XYZ.Zero, Rotate(XYZ.BasisX), Rotate(XYZ.BasisY), Rotate(XYZ.BasisZ));
            rotation.Origin = origin - rotation.OfVector(origin);
            return rotation;
        }

        public XYZ OfVector(XYZ vector) => BasisX * vector.X + BasisY * vector.Y + BasisZ * vector.Z;

        public XYZ OfPoint(XYZ point) => Origin + OfVector(point);

        public Transform Multiply(Transform right) =>
            new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));

        public static Transform operator *(Transform left, Transform right) => left.Multiply(right);

        /// <summary>The inverse of an orthonormal transform: the transposed basis.</summary>
        public Transform Inverse
        {
            get
            {
                var x = new XYZ(BasisX.X, BasisY.X, BasisZ.X);
                var y = new XYZ(BasisX.Y, BasisY.Y, BasisZ.Y);
                var z = new XYZ(BasisX.Z, BasisY.Z, BasisZ.Z);
                var inverse = new Transform(XYZ.Zero, x, y, z);
                inverse.Origin = -inverse.OfVector(Origin);
                return inverse;
            }
        }
    }
}
