using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Comparers
{
    /// <summary>
    /// Orders bound curves along the direction by the end that lies farther back; curves starting
    /// level are ordered by the end that lies farther forward.
    /// </summary>
    public class CurveByDirectionComparer : IComparer<Curve>
    {
        private readonly XYZ_ByDirectionComparer _pointComparer;

        private readonly bool _descending;

        public CurveByDirectionComparer(XYZ direction)
        {
            _pointComparer = new XYZ_ByDirectionComparer(direction);
        }

        /// <summary>With descending, the curves farthest forward come first.</summary>
        public CurveByDirectionComparer(XYZ direction, bool descending) : this(direction)
        {
            _descending = descending;
        }

        public int Compare(Curve x, Curve y)
        {
            return _descending ? CompareAscending(y, x) : CompareAscending(x, y);
        }

        private int CompareAscending(Curve x, Curve y)
        {
            var result = _pointComparer.Compare(GetRearPoint(x), GetRearPoint(y));
            if (result != 0)
                return result;
            return _pointComparer.Compare(GetFrontPoint(x), GetFrontPoint(y));
        }

        private XYZ GetRearPoint(Curve curve)
        {
            var start = curve.GetEndPoint(0);
            var end = curve.GetEndPoint(1);
            return _pointComparer.IsGreater(start, end) ? end : start;
        }

        private XYZ GetFrontPoint(Curve curve)
        {
            var start = curve.GetEndPoint(0);
            var end = curve.GetEndPoint(1);
            return _pointComparer.IsGreater(start, end) ? start : end;
        }
    }
}
