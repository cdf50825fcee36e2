using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.Comparers
{
    /// <summary>
    /// Orders points, each with an item of its own, along a direction: first the one furthest
    /// against it.
    /// </summary>
    public class PointAndTComparer<T> : IComparer<Tuple<XYZ, T>>
    {
        private readonly XYZ_ByDirectionComparer _points;

        public PointAndTComparer(XYZ direction)
        {
            _points = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Tuple<XYZ, T> x, Tuple<XYZ, T> y)
        {
            return _points.Compare(x.Item1, y.Item1);
        }
    }
}
