using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// Keeps the upright edges of the cut-outs at a profile's sides (the curves of the outline that
    /// rise along the frame, other than its two sides) out of the moves that the top and bottom
    /// plates make. Built from the outline before any curve moves.
    /// </summary>
    public class SideCutOutProfileProtectorFromTopBottomPlateChanges
    {
        private const double Tolerance = 1e-6;
        private readonly List<Curve> _protectedCurves;

        public SideCutOutProfileProtectorFromTopBottomPlateChanges(List<Curve> allCurves, Curve leftSide, Curve rightSide, XYZ bottomToTop)
        {
            _protectedCurves = (allCurves ?? new List<Curve>())
                .Where(x => x != null && !IsSame(x, leftSide) && !IsSame(x, rightSide) && IsAlong(x, bottomToTop))
                .ToList();
        }

        public bool IsCurveProtectedSideCutOutCurve(Curve curve)
        {
            return _protectedCurves.Any(x => IsSame(x, curve));
        }

        private static bool IsAlong(Curve curve, XYZ direction)
        {
            XYZ vector = curve.GetEndPoint(1) - curve.GetEndPoint(0);
            return curve is Line && vector.GetLength() > Tolerance && 1 - System.Math.Abs(vector.Normalize().DotProduct(direction)) < Tolerance;
        }

        private static bool IsSame(Curve a, Curve b)
        {
            if (a == null || b == null)
            {
                return false;
            }
            XYZ a0 = a.GetEndPoint(0), a1 = a.GetEndPoint(1), b0 = b.GetEndPoint(0), b1 = b.GetEndPoint(1);
            return (a0.IsAlmostEqualTo(b0) && a1.IsAlmostEqualTo(b1)) || (a0.IsAlmostEqualTo(b1) && a1.IsAlmostEqualTo(b0));
        }
    }
}
