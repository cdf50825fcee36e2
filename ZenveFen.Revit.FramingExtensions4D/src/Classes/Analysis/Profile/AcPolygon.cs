using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile
{
    /// <summary>
    /// A closed loop of curves as a polygon on a frame: its points in the frame's own coordinates
    /// (along left-to-right and bottom-to-top), for telling whether points fall inside it.
    /// </summary>
    public class AcPolygon
    {
        private readonly XYZ _xDirection;
        private readonly XYZ _yDirection;
        private readonly List<UV> _points;

        public AcPolygon(IEnumerable<Curve> loop, XYZ xDirection, XYZ yDirection)
        {
            _xDirection = xDirection;
            _yDirection = yDirection;
            _points = loop.SelectMany(c => c.Tessellate().Take(c.Tessellate().Count - 1)).Select(ToUV).ToList();
        }

        /// <summary>The area the polygon encloses.</summary>
        public double Area
        {
            get
            {
                double sum = 0;
                for (int i = 0, j = _points.Count - 1; i < _points.Count; j = i++)
                {
                    sum += _points[j].U * _points[i].V - _points[i].U * _points[j].V;
                }
                return System.Math.Abs(sum) / 2;
            }
        }

        public UV ToUV(XYZ point) => new UV(point.DotProduct(_xDirection), point.DotProduct(_yDirection));

        /// <summary>Whether the point, seen on the frame, lies inside the polygon (the even-odd rule).</summary>
        public bool Contains(XYZ point)
        {
            UV p = ToUV(point);
            bool inside = false;
            for (int i = 0, j = _points.Count - 1; i < _points.Count; j = i++)
            {
                UV a = _points[i], b = _points[j];
                if ((a.V > p.V) != (b.V > p.V) && p.U < (b.U - a.U) * (p.V - a.V) / (b.V - a.V) + a.U)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>Whether the point, seen on the frame, lies in the box around the polygon, edges included.</summary>
        public bool BoxContains(XYZ point, double tolerance)
        {
            UV p = ToUV(point);
            return _points.Count > 0
                   && p.U >= _points.Min(x => x.U) - tolerance && p.U <= _points.Max(x => x.U) + tolerance
                   && p.V >= _points.Min(x => x.V) - tolerance && p.V <= _points.Max(x => x.V) + tolerance;
        }
    }
}
