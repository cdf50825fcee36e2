// Stand-in for Autodesk.Revit.DB.XYZ (Revit API): an immutable 3D point or vector with its math.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        private const double DefaultTolerance = 1.0e-9;

        public XYZ() : this(0, 0, 0) { }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public XYZ Add(XYZ source) => new XYZ(X + source.X, Y + source.Y, Z + source.Z);
        public XYZ Subtract(XYZ source) => new XYZ(X - source.X, Y - source.Y, Z - source.Z);
        public XYZ Negate() => new XYZ(-X, -Y, -Z);
        public XYZ Multiply(double value) => new XYZ(X * value, Y * value, Z * value);

        public XYZ Divide(double value)
        {
            if (Math.Abs(value) < double.Epsilon) throw new ArgumentException("Division by zero.", nameof(value));
            return new XYZ(X / value, Y / value, Z / value);
        }

        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;

        public XYZ CrossProduct(XYZ source) =>
            new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);

        public double TripleProduct(XYZ middle, XYZ right) => DotProduct(middle.CrossProduct(right));

        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>A zero-length vector stays zero, as in Revit.</summary>
        public XYZ Normalize()
        {
            double length = GetLength();
            return length < DefaultTolerance ? new XYZ(0, 0, 0) : new XYZ(X / length, Y / length, Z / length);
        }

        public double DistanceTo(XYZ source) => Subtract(source).GetLength();

        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, DefaultTolerance);

        /// <summary>
        /// A null argument gives false in this stub, while the Revit API throws an
        /// ArgumentNullException for a null argument to this method.
        /// </summary>
        public bool IsAlmostEqualTo(XYZ source, double tolerance) =>
            source != null && DistanceTo(source) <= tolerance;

        public bool IsZeroLength() => GetLength() < DefaultTolerance;

        /// <summary>The angle between the two vectors, in [0, pi].</summary>
        public double AngleTo(XYZ source)
        {
            double lengths = GetLength() * source.GetLength();
            if (lengths < DefaultTolerance) return 0;
            double cos = Math.Max(-1.0, Math.Min(1.0, DotProduct(source) / lengths));
            return Math.Acos(cos);
        }

        /// <summary>
        /// The angle from this vector to the other, both projected onto the plane of the normal,
        /// measured counterclockwise about the normal, in [0, 2pi).
        /// </summary>
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ a = Subtract(n.Multiply(DotProduct(n)));
            XYZ b = right.Subtract(n.Multiply(right.DotProduct(n)));
            double angle = Math.Atan2(n.DotProduct(a.CrossProduct(b)), a.DotProduct(b));
            if (angle < 0) angle += 2 * Math.PI;
            return angle;
        }

        public static XYZ operator +(XYZ left, XYZ right) => left.Add(right);
        public static XYZ operator -(XYZ left, XYZ right) => left.Subtract(right);
        public static XYZ operator -(XYZ source) => source.Negate();
        public static XYZ operator *(XYZ left, double value) => left.Multiply(value);
        public static XYZ operator *(double value, XYZ right) => right.Multiply(value);
        public static XYZ operator /(XYZ left, double value) => left.Divide(value);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000}, {2:0.000000000})", X, Y, Z);
    }
}
