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

        public CurveByDirectionComparer(XYZ direction)
        {
            _pointComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Curve x, Curve y)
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
