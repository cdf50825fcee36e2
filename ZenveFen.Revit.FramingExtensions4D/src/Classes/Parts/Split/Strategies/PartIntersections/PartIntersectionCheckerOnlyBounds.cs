using System;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections
{
    /// <summary>
    /// Tells whether split curves cross a part, by the part's bounds only: the rectangle that its
    /// solids take up seen along the frame's normal (left to right, bottom to top).
    /// </summary>
    public class PartIntersectionCheckerOnlyBounds : IIntersectionCheck
    {
        private const double Tolerance = 1e-6;
        private readonly FrameVectorBase _fv;
        private readonly double _minU, _maxU, _minV, _maxV;
        private readonly bool _hasBounds;

        public PartIntersectionCheckerOnlyBounds(Part part, FrameVectorBase fv)
        {
            _fv = fv;
            var corners = part?.get_Geometry(new Options())?.OfType<Solid>()
                .SelectMany(s => s.Faces.Cast<Face>())
                .SelectMany(f => f.Triangulate().Vertices)
                .ToList();
            _hasBounds = corners != null && corners.Count > 0;
            if (_hasBounds)
            {
                _minU = corners.Min(p => p.DotProduct(fv.LeftToRight));
                _maxU = corners.Max(p => p.DotProduct(fv.LeftToRight));
                _minV = corners.Min(p => p.DotProduct(fv.BottomToTop));
                _maxV = corners.Max(p => p.DotProduct(fv.BottomToTop));
            }
        }

        /// <summary>True when the line runs across the bounds' edge: part of it inside, an end outside.</summary>
        public bool Intersects(Line line)
        {
            if (!TryClip(line, out double t0, out double t1))
            {
                return false;
            }
            return t0 > Tolerance || t1 < 1 - Tolerance;
        }

        /// <summary>True when some stretch of the curve lies inside the bounds.</summary>
        public bool IsPartlyInsideBounds(Curve curve)
        {
            return TryClip(curve as Line ?? (curve == null ? null : Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1))), out _, out _);
        }

        /// <summary>
        /// The stretch of the line (as parameters 0 to 1 from its start) inside the bounds; false
        /// when no stretch of some length lies inside.
        /// </summary>
        private bool TryClip(Line line, out double t0, out double t1)
        {
            t0 = 0;
            t1 = 1;
            if (!_hasBounds || line == null)
            {
                return false;
            }
            XYZ a = line.GetEndPoint(0), b = line.GetEndPoint(1);
            double u0 = a.DotProduct(_fv.LeftToRight), du = b.DotProduct(_fv.LeftToRight) - u0;
            double v0 = a.DotProduct(_fv.BottomToTop), dv = b.DotProduct(_fv.BottomToTop) - v0;
            if (!Clip(-du, u0 - _minU, ref t0, ref t1) || !Clip(du, _maxU - u0, ref t0, ref t1)
                || !Clip(-dv, v0 - _minV, ref t0, ref t1) || !Clip(dv, _maxV - v0, ref t0, ref t1))
            {
                return false;
            }
            double length = Math.Sqrt(du * du + dv * dv);
            return (t1 - t0) * length > Tolerance;
        }

        /// <summary>One side of the Liang-Barsky clipping: p·t ≤ q.</summary>
        private static bool Clip(double p, double q, ref double t0, ref double t1)
        {
            if (Math.Abs(p) < 1e-12)
            {
                return q >= -Tolerance;
            }
            double r = q / p;
            if (p < 0)
            {
                if (r > t1) return false;
                if (r > t0) t0 = r;
            }
            else
            {
                if (r < t0) return false;
                if (r < t1) t1 = r;
            }
            return true;
        }
    }
}
