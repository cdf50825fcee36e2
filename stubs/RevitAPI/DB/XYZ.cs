// Stand-in for Autodesk.Revit.DB.XYZ (Revit API): a 3D point or vector with its math.
using System;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ() : this(0, 0, 0) { }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double this[int index] => index == 0 ? X : index == 1 ? Y : Z;

        public XYZ Add(XYZ source) => new XYZ(X + source.X, Y + source.Y, Z + source.Z);
        public XYZ Subtract(XYZ source) => new XYZ(X - source.X, Y - source.Y, Z - source.Z);
        public XYZ Multiply(double value) => new XYZ(X * value, Y * value, Z * value);
        public XYZ Divide(double value) => new XYZ(X / value, Y / value, Z / value);
        public XYZ Negate() => new XYZ(-X, -Y, -Z);

        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);
        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;

        public XYZ CrossProduct(XYZ source) =>
            new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);

        public double TripleProduct(XYZ middle, XYZ right) => DotProduct(middle.CrossProduct(right));

        /// <summary>A zero-length vector stays zero, as in Revit.</summary>
        public XYZ Normalize()
        {
            double length = GetLength();
            return length < 1e-12 ? Zero : Divide(length);
        }

        public double DistanceTo(XYZ source) => Subtract(source).GetLength();

        public bool IsZeroLength() => GetLength() < 1e-9;
        public bool IsUnitLength() => Math.Abs(GetLength() - 1) < 1e-9;

        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, 1e-9);

        public bool IsAlmostEqualTo(XYZ source, double tolerance) =>
            Math.Abs(X - source.X) <= tolerance && Math.Abs(Y - source.Y) <= tolerance && Math.Abs(Z - source.Z) <= tolerance;

        public double AngleTo(XYZ source)
        {
            double lengths = GetLength() * source.GetLength();
            if (lengths < 1e-12) return 0;
            double cos = Math.Max(-1, Math.Min(1, DotProduct(source) / lengths));
            return Math.Acos(cos);
        }

        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            double angle = Math.Atan2(normal.DotProduct(CrossProduct(right)), DotProduct(right));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public static XYZ operator +(XYZ left, XYZ right) => left.Add(right);
        public static XYZ operator -(XYZ left, XYZ right) => left.Subtract(right);
        public static XYZ operator -(XYZ source) => source.Negate();
        public static XYZ operator *(XYZ left, double value) => left.Multiply(value);
        public static XYZ operator *(double value, XYZ right) => right.Multiply(value);
        public static XYZ operator /(XYZ left, double value) => left.Divide(value);

        public override string ToString() =>
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000}, {2:0.000000000})", X, Y, Z);
    }
}
