// Stand-in for Autodesk.Revit.DB.CurveLoop (Revit API): curves joined end to end, in order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : IEnumerable<Curve>
    {
        private List<Curve> _curves = new List<Curve>();

        /// <summary>A loop of the curves, each appended in turn: each must start where the one before it ends.</summary>
        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (var curve in curves) loop.Append(curve);
            return loop;
        }

        /// <summary>
        /// The loop offset by the distance, each curve as Curve.CreateOffset moves it about the
        /// normal; consecutive lines are then cut or stretched to meet where their offsets cross.
        /// </summary>
        public static CurveLoop CreateViaOffset(CurveLoop original, double offsetDist, XYZ normal)
        {
            List<Curve> moved = original._curves.Select(c => c.CreateOffset(offsetDist, normal)).ToList();
            int count = moved.Count;
            var starts = moved.Select(c => c.GetEndPoint(0)).ToList();
            var ends = moved.Select(c => c.GetEndPoint(1)).ToList();
            for (int i = 0; i < count; i++)
            {
                int next = (i + 1) % count;
                if (moved[i] is Line a && moved[next] is Line b)
                {
                    double cross = a.Direction.CrossProduct(b.Direction).DotProduct(normal);
                    if (System.Math.Abs(cross) < 1e-9) continue;
                    double t = (starts[next] - starts[i]).CrossProduct(b.Direction).DotProduct(normal) / cross;
                    ends[i] = starts[next] = starts[i] + a.Direction * t;
                }
            }
            return Create(moved.Select((c, i) => c is Line ? Line.CreateBound(starts[i], ends[i]) : c).ToList());
        }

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
