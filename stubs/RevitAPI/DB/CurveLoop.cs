// Stand-in for Autodesk.Revit.DB.CurveLoop (Revit API): curves joined end to end, in order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : IEnumerable<Curve>
    {
        private List<Curve> _curves = new List<Curve>();

        public static CurveLoop Create(IList<Curve> curves) => new CurveLoop { _curves = curves.ToList() };

        /// <summary>Adds the curve at the end of the loop; it must start where the last one ends.</summary>
        public void Append(Curve curve)
        {
            if (_curves.Count > 0 && !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(curve.GetEndPoint(0), Line.ShortCurveTolerance))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The curve does not start where the loop ends.");
            _curves.Add(curve);
        }

        /// <summary>
        /// Whether the loop turns counterclockwise seen from the tip of the normal: the sign of the
        /// area that the curves' tessellation points enclose, measured about the normal.
        /// </summary>
        public bool IsCounterclockwise(XYZ normal)
        {
            var points = _curves.SelectMany(c => c.Tessellate().Skip(1)).ToList();
            double doubleArea = 0;
            for (int i = 0; i < points.Count; i++)
                doubleArea += points[i].CrossProduct(points[(i + 1) % points.Count]).DotProduct(normal);
            return doubleArea > 0;
        }

        /// <summary>Reverses the loop: the curves in reverse order, each reversed.</summary>
        public void Flip()
        {
            _curves = Enumerable.Reverse(_curves).Select(c => c.CreateReversed()).ToList();
        }

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
