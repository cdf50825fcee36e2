using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Comparers
{
    /// <summary>
    /// Orders points by how far they lie along the direction: the first is the farthest back, the
    /// last the farthest forward. Points level within tolerance compare as equal.
    /// </summary>
    public class XYZ_ByDirectionComparer : IComparer<XYZ>
    {
        private const double Tolerance = 1e-9;
        private readonly XYZ _direction;

        public XYZ_ByDirectionComparer(XYZ direction)
        {
            _direction = direction;
        }

        public int Compare(XYZ x, XYZ y)
        {
            var difference = x.DotProduct(_direction) - y.DotProduct(_direction);
            if (System.Math.Abs(difference) <= Tolerance)
                return 0;
            return difference < 0 ? -1 : 1;
        }

        /// <summary>
        /// True when the first point lies farther forward along the direction than the second.
        /// </summary>
        public bool IsGreater(XYZ x, XYZ y)
        {
            return Compare(x, y) > 0;
        }
    }
}
