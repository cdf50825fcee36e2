// Stand-in for Autodesk.Revit.DB.XYZ (RevitAPI.dll): an immutable 3D point or vector, with its math.
using System;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        private const double Tolerance = 1e-9;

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
        public XYZ Multiply(double value) => new XYZ(X * value, Y * value, Z * value);
        public XYZ Divide(double value) => new XYZ(X / value, Y / value, Z / value);
        public XYZ Negate() => new XYZ(-X, -Y, -Z);

        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;

        public XYZ CrossProduct(XYZ source) =>
            new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);

        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);

        public XYZ Normalize()
        {
            var length = GetLength();
            return length < Tolerance ? Zero : Divide(length);
        }

        public double DistanceTo(XYZ source) => Subtract(source).GetLength();

        public bool IsZeroLength() => GetLength() < Tolerance;

        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, Tolerance);

        public bool IsAlmostEqualTo(XYZ source, double tolerance) =>
            Math.Abs(X - source.X) <= tolerance && Math.Abs(Y - source.Y) <= tolerance && Math.Abs(Z - source.Z) <= tolerance;

        public static XYZ operator +(XYZ left, XYZ right) => left.Add(right);
        public static XYZ operator -(XYZ left, XYZ right) => left.Subtract(right);
        public static XYZ operator -(XYZ source) => source.Negate();
        public static XYZ operator *(XYZ left, double value) => left.Multiply(value);
        public static XYZ operator *(double value, XYZ right) => right.Multiply(value);
        public static XYZ operator /(XYZ left, double value) => left.Divide(value);

        public override string ToString() => $"({X}, {Y}, {Z})";
    }
}
